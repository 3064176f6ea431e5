// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public abstract partial class Definition
    {
        /// <summary>Stand-in: the group the parameter shows under; the host or a test gives it.</summary>
        public ForgeTypeId Group { get; set; } = new ForgeTypeId();

        public ForgeTypeId GetGroupTypeId() => Group;
    }
}
