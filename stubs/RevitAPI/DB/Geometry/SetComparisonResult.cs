// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>How two geometric sets relate.</summary>
    public enum SetComparisonResult
    {
        LeftEmpty,
        RightEmpty,
        BothEmpty,
        Disjoint,
        Overlap,
        Subset,
        Superset,
        Equal,
    }
}
