// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Instance : Element
    {
        /// <summary>
        /// The instance's placement: its location point (or the start of its location curve) as origin, turned by
        /// the location's rotation about Z. Family instances use their hand and facing orientations when given.
        /// </summary>
        public virtual Transform GetTransform()
        {
            var transform = Location is LocationPoint lp
                ? Transform.CreateRotation(XYZ.BasisZ, lp.Rotation)
                : Transform.Identity;
            transform.Origin = (Location as LocationPoint)?.Point ?? (Location as LocationCurve)?.Curve?.GetEndPoint(0) ?? XYZ.Zero;
            return transform;
        }
    }
}
