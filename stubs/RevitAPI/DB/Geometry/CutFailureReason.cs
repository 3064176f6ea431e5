// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Why one element cannot cut another (SolidSolidCutUtils.CanElementCutElement).</summary>
    public enum CutFailureReason
    {
        None = 0,
        CutAlreadyExists,
        SameElement,
        NotSolidCuttable,
        OppositeCutExists,
    }
}
