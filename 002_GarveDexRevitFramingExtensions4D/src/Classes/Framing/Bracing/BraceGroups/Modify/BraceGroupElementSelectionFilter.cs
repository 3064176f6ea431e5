using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;

/// <summary>
/// Allows the user to select a brace group element that was created by FramingExtensions4D
/// (identified by being a stud whose frame contains a bracing group segment matching
/// its unique id).
/// </summary>
public class BraceGroupElementSelectionFilter : ISelectionFilter
{
    #region Fields (1)

    /// <summary>
    /// Used to first make sure the element is a standard stud.
    /// </summary>
    private readonly ISelectionFilter _studFilter;

    #endregion Fields

    #region Constructors (1)

    /// <summary>
    /// Creates a BraceGroupElementSelectionFilter.
    /// </summary>
    public BraceGroupElementSelectionFilter(ISelectionFilter studFilter)
    {
        _studFilter = studFilter;
    }

    #endregion Constructors

    #region Methods (2)

    /// <summary>
    /// Verifies if the element is a brace group created by FramingExtensions4D.
    /// </summary>
    public bool AllowElement(Element elem)
    {
        // Frame lookup runs only for elements the stud filter accepts.
        if (_studFilter.AllowElement(elem))
        {
            // Any exception while reading the frame refuses the element instead of failing the
            // pick.
            try
            {
                TotalFrame frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem, null);
                // Accepted only when the frame has wall frame info and a bracing group segment
                // refers to this stud's UniqueId.
                if (frame?.CommonWallFrameInfo is not null &&
                    Services.Search.SegmentsInFameExtensions.FindBracingGroupSegmentByBeamUid(frame, elem.UniqueId) is not null)
                {
                    return true;
                }
            }
            catch
            { }
        }
        return false;
    }

    /// <summary>
    /// Picking by reference is always refused.
    /// </summary>
    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }

    #endregion Methods
}
