// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarLayoutRule { Single, MaximumSpacing }
    public enum RebarStyle { Standard, StirrupTie }
    public enum RebarPresentationMode { All, First, Last, FirstLast, Middle, Select }
}
