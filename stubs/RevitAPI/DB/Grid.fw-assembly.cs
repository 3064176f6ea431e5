// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A grid: its line in the model.</summary>
    public partial class Grid
    {
        public Curve Curve { get; private set; }

        public static Grid Create(Document document, Line line) => document.Add(new Grid { Curve = line });
    }
}
