// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public class Grid : DatumPlane
    {
        public Curve Curve { get; private set; }

        public static Grid Create(Document document, Line line) => document.New(new Grid { Curve = line });
    }
}
