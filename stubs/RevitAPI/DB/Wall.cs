// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public WallType WallType => Document?.GetElement(GetTypeId()) as WallType;

        /// <summary>The thickness of the wall, that of its type.</summary>
        public double Width => WallType?.Width ?? 0.0;

        /// <summary>The exterior side: to the left of the location line seen from above (Z x its direction).</summary>
        public XYZ Orientation
        {
            get
            {
                var curve = (Location as LocationCurve)?.Curve;
                return curve == null ? null : XYZ.BasisZ.CrossProduct(curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            }
        }
    }
}
