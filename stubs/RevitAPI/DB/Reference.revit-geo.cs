// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    // Declared by revit-views; this empty part lets the geometry types name it.
    public partial class Reference { }
}
