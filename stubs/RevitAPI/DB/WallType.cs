// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class WallType : HostObjAttributes
    {
        /// <summary>Stand-in: settable so the host can give the type its kind.</summary>
        public WallKind Kind { get; set; } = WallKind.Basic;

        /// <summary>The thickness: the width of the type's compound structure.</summary>
        public double Width => GetCompoundStructure()?.GetWidth() ?? 0.0;
    }
}
