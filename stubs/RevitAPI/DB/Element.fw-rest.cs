// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>The phase the element was created in; invalid for an element without phases.</summary>
        public ElementId CreatedPhaseId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The group the element is a member of; invalid where it is in none.</summary>
        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;

        public bool HasPhases() => CreatedPhaseId != ElementId.InvalidElementId;
    }
}
