/*
 * Checks that TextNoteFormula keeps each selected part once and offers the rest as available. It
 * also checks how the Add, Remove, MoveUp and MoveDown commands move parts between and within
 * those lists.
 */
using System.Linq;
using GarveDex.WorkshopDrawings.Features.TextNoteFormula;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using GarveDex.Wpf.Extensions.Collections;
using Xunit;

namespace GarveDex.Tests.WorkshopDrawings;

public class TextNoteFormulaTests
{
    static DimensionMarkMajorItemBase Item(DimensionMarkMajorItemType type) => new DimensionMarkMajorItemBase { Parameter = type };

    [Fact]
    public void AFormulaSetOnTheSettingsKeepsEachPartOnceAndOffersOnlyTheOthers()
    {
        var settings = new MainTextNoteSettings { Formula = new GarveDex.WorkshopDrawings.TextNote.TextNoteFormula.TextNoteFormula() };
        Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionName }, settings.Formula.SelectedItems.Select(i => i.Parameter).ToArray());
        Assert.Equal(new[] { DimensionMarkMajorItemType.Quantity, DimensionMarkMajorItemType.DimensionComment }, settings.Formula.AvailableItems.Select(i => i.Parameter).ToArray());

        var loaded = new GarveDex.WorkshopDrawings.TextNote.TextNoteFormula.TextNoteFormula
        {
            SelectedItems = new TrulyObservableCollection<DimensionMarkMajorItemBase>
            {
                Item(DimensionMarkMajorItemType.Quantity), Item(DimensionMarkMajorItemType.DimensionComment), Item(DimensionMarkMajorItemType.Quantity)
            }
        };
        // Assigning the formula to the settings drops the second Quantity and rebuilds
        // AvailableItems from the parts not selected.
        settings.Formula = loaded;

        Assert.Equal(new[] { DimensionMarkMajorItemType.Quantity, DimensionMarkMajorItemType.DimensionComment }, loaded.SelectedItems.Select(i => i.Parameter).ToArray());
        Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionName }, loaded.AvailableItems.Select(i => i.Parameter).ToArray());
    }

    [Fact]
    public void PartsMoveBetweenTheListsAndWithinTheSelectedOneOnlyWhereThereIsRoom()
    {
        var formula = new GarveDex.WorkshopDrawings.TextNote.TextNoteFormula.TextNoteFormula();
        // The sync leaves Quantity and DimensionComment available, and with neither marked
        // IsSelected, Add cannot run.
        formula.SynchronizeSelectedWithAvailabale();
        Assert.False(formula.Add.CanExecute(null));

        // Marking the last available part, DimensionComment, and adding it appends it after
        // DimensionName. Add is then unavailable again, with the remaining part unmarked.
        formula.AvailableItems.Last().IsSelected = true;
        formula.Add.Execute(null);
        Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionName, DimensionMarkMajorItemType.DimensionComment }, formula.SelectedItems.Select(i => i.Parameter).ToArray());
        Assert.False(formula.Add.CanExecute(null));

        // IsSelectedSelected marks a part in the selected list. As the last part it cannot move
        // down. After one MoveUp it is first, so it cannot move up and a second MoveUp changes
        // nothing.
        formula.SelectedItems.Last().IsSelectedSelected = true;
        Assert.False(formula.MoveDown.CanExecute(null));
        formula.MoveUp.Execute(null);
        Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionComment, DimensionMarkMajorItemType.DimensionName }, formula.SelectedItems.Select(i => i.Parameter).ToArray());
        Assert.False(formula.MoveUp.CanExecute(null));
        formula.MoveUp.Execute(null);
        Assert.Equal(DimensionMarkMajorItemType.DimensionComment, formula.SelectedItems.First().Parameter);

        // Remove takes the marked DimensionComment out of the selected list and appends it to the
        // available one.
        formula.Remove.Execute(null);
        Assert.Equal(new[] { DimensionMarkMajorItemType.DimensionName }, formula.SelectedItems.Select(i => i.Parameter).ToArray());
        Assert.Equal(DimensionMarkMajorItemType.DimensionComment, formula.AvailableItems.Last().Parameter);
    }
}
