/*
 * Records a line-based detail: the line the layout laid it along and, once it is placed, the line
 * it was placed on, alongside what the base insertion keeps.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.Base;

namespace GarveDex.Revit.InsertExtensions.Insertion;

/// <summary>
/// A line-based detail: the line it runs along.
/// </summary>
public class LineDetailInsertion : DetailInsertion
{
    public LineDetailInsertion(Line layoutLine)
    {
        LayoutLine = layoutLine;
    }

    public Line LayoutLine { get; }

    /// <summary>
    /// Stays null until SetInsertedDetail runs.
    /// </summary>
    public Line InsertLine { get; private set; }

    /// <summary>
    /// Hands the detail, host, rule, face and searching line to the base overload first, then keeps
    /// the insert line.
    /// </summary>
    public void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, Line insertLine, Face face, Line faceSearchingLine)
    {
        SetInsertedDetail(detail, host, rule, face, faceSearchingLine);
        InsertLine = insertLine;
    }
}
