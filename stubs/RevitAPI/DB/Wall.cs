// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Wall : HostObject
    {
        public WallType WallType => Document?.GetElement(GetTypeId()) as WallType;

        /// <summary>The thickness of the wall, that of its type.</summary>
        public double Width => WallType?.Width ?? 0.0;
    }
}
