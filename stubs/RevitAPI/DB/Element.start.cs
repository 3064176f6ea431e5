// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public static ChangeType GetChangeTypeElementAddition() => new ChangeType("ElementAddition");

        public static ChangeType GetChangeTypeAny() => new ChangeType("Any");
    }
}
