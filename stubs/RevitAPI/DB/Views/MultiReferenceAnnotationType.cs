// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class MultiReferenceAnnotationType : ElementType
    {
        /// <summary>Stand-in: settable so the host can give the type its tag type.</summary>
        public ElementId TagTypeId { get; set; } = ElementId.InvalidElementId;
    }
}
