// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
// Declared here by hostui for the RevitAPIUI stand-in; the owner of the type writes its members.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
    }
}
