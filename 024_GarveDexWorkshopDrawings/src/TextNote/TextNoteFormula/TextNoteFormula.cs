/*
 * Holds a text-note formula as two lists inherited from DimensionMarksBase: the pieces a user may
 * still add and the pieces already chosen. The constructor offers one item each for Quantity,
 * DimensionName and DimensionComment. SynchronizeSelectedWithAvailabale then makes the chosen list
 * non-empty and free of duplicates, and takes every chosen parameter out of the offered list.
 */
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Wpf.Extensions.Collections;
using GarveDex.WorkshopDrawings.Features.TextNoteFormula;

namespace GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;

public class TextNoteFormula : DimensionMarksBase<DimensionMarkMajorItemBase>
{
  public TextNoteFormula()
  {
    AvailableItems = new TrulyObservableCollection<DimensionMarkMajorItemBase>
    {
      new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.Quantity },
      new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.DimensionName },
      new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.DimensionComment }
    };
  }

  public void SynchronizeSelectedWithAvailabale()
  {
    // An empty selection falls back to a single DimensionName item, so the formula never starts
    // out empty.
    if (SelectedItems.Count == 0)
      SelectedItems = new TrulyObservableCollection<DimensionMarkMajorItemBase>
      {
        new DimensionMarkMajorItemBase { Parameter = DimensionMarkMajorItemType.DimensionName }
      };
    else
    {
      // Keeps one item per Parameter, and replaces the collection only when something was dropped;
      // for example [Name, Quantity, Name] has count 3, shrinks to 2 and is replaced.
      var distinctedSelectedItem = SelectedItems.ToList().DistinctByExt(x => x.Parameter).ToList();
      if (distinctedSelectedItem.Count != SelectedItems.Count)
        SelectedItems = new TrulyObservableCollection<DimensionMarkMajorItemBase>(distinctedSelectedItem);
    }

    foreach (var selected in SelectedItems)
    {
      // Matching is by Parameter value, so an item is removed even when the selected item is a
      // separate instance; selected parameters not found in AvailableItems are skipped.
      var matchAvailable = AvailableItems.FirstOrDefault(x => x.Parameter == selected.Parameter);
      if (matchAvailable != null)
        AvailableItems.Remove(matchAvailable);
    }
  }
}
