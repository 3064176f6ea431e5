// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>What a schedule lists: the category of its elements (invalid for a multi-category schedule).</summary>
    public partial class ScheduleDefinition
    {
        public ElementId CategoryId { get; internal set; } = ElementId.InvalidElementId;
    }
}
