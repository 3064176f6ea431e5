/*
 * Builds a dimension over three family instances, framing, column and framing. It checks the text
 * that TextNoteFormulaEvaluator makes from a formula of quantity, dimension name and dimension
 * comment.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Features.TextNoteFormula;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;
using GarveDex.Wpf.Extensions.Collections;
using Xunit;

namespace GarveDex.Tests.WorkshopDrawings;

public class TextNoteFormulaEvaluatorTests
{
    /// <summary>
    /// Creates the dimension inside a ModelChange on a new plan view, with one reference per
    /// element in the order given.
    /// </summary>
    static Dimension DimensionOf(Document doc, params Element[] elements)
    {
        var view = doc.Add(new ViewPlan());
        var references = new ReferenceArray();
        foreach (var element in elements)
            references.Append(new Reference(element));
        using (new ModelChange(doc))
            return doc.Create.NewDimension(view, Line.CreateBound(XYZ.Zero, XYZ.BasisX), references);
    }

    static Element Stud(Document doc, string name, BuiltInCategory category) =>
        doc.Add(new FamilyInstance { Name = name, Category = doc.Settings.Categories[category] });

    /// <summary>
    /// The formula reads as the quantity followed by "x ", then the note's name, then the comment
    /// inside " (" and ")".
    /// </summary>
    static TextNoteFormula Formula() => new TextNoteFormula
    {
        SelectedItems = new TrulyObservableCollection<DimensionMarkMajorItemBase>
        {
            new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.Quantity, Suffix = "x " },
            new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.DimensionName },
            new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.DimensionComment, Prefix = " (", Suffix = ")" }
        }
    };

    [Fact]
    public void TheCommentCountsTheInnerElementsNamesTheNoteAndReadsTheParameterOfTheElementOfTheRule()
    {
        var doc = new Document();
        var first = Stud(doc, "A", BuiltInCategory.OST_StructuralFraming);
        var plate = Stud(doc, "P", BuiltInCategory.OST_StructuralColumns);
        var last = Stud(doc, "Z", BuiltInCategory.OST_StructuralFraming);
        var dimension = DimensionOf(doc, first, plate, last);
        // The first delegate renders a parameter as id=name, and the third answers -1 for every
        // element. With the second delegate null, the count is used unchanged.
        var evaluator = new TextNoteFormulaEvaluator((id, element) => id + "=" + element.Name, null, e => -1);
        var text = new TextNoteText { Text = "STUD", Parameter = { Id = "Mark" } };

        // The quantity 1 is the one element between the two ends. Without a category rule (-1) the
        // comment is read from the first element, A. With the columns category it is read from the
        // matching element, P.
        Assert.Equal("1x STUD (Mark=A)", evaluator.GetDimensionComment(dimension, Formula(), text,
            TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes, -1, -1));
        Assert.Equal("1x STUD (Mark=P)", evaluator.GetDimensionComment(dimension, Formula(), text,
            TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes, (long)BuiltInCategory.OST_StructuralColumns, -1));
        // With evaluateQuantity false, only the note text "STUD" remains.
        Assert.Equal("STUD", evaluator.GetDimensionComment(dimension, Formula(), text,
            TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes, -1, -1, evaluateQuantity: false));

        // The count delegate doubles 1 to 2, and a null parameter value leaves the brackets empty.
        var counting = new TextNoteFormulaEvaluator((id, element) => null, (dim, count) => count * 2, e => -1);
        Assert.Equal("2x STUD ()", counting.GetDimensionComment(dimension, Formula(), text,
            TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes, -1, -1));
    }
}
