// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
// hostui's part: the element a pick's reference names.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);
    }
}
