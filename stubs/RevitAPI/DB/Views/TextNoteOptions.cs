// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public class TextNoteOptions
    {
        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }

        public ElementId TypeId { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        public double Rotation { get; set; }
    }
}
