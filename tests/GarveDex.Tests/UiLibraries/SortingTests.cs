/*
 * Checks that SortByDataModel keeps the current sort by its guid and tells the parent through
 * MyParentCallback.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.CommonControls.UI.Ordering.SortByThenBy;
using Xunit;

namespace GarveDex.Tests.UiLibraries;

public class SortingTests
{
    private class Sorting : IFilterBy<Element, Parameter, object>
    {
        public string Guid { get; set; }
    }

    [Fact]
    public void SortIsKeptByItsGuidAndEveryChangeTellsTheParent()
    {
        int changes = 0;
        var byMark = new Sorting { Guid = "mark" };
        var model = new SortByDataModel
        {
            AvailableSortings = new List<IFilterBy<Element, Parameter, object>> { new Sorting { Guid = "length" }, byMark },
            MyParentCallback = () => changes++,
        };

        model.CurrentSort = byMark;
        // Setting null keeps the last sort: the guid stays "mark", and CurrentSort still finds
        // byMark among AvailableSortings.
        model.CurrentSort = null;
        Assert.Equal("mark", model.SortParamByGuid);
        Assert.Same(byMark, model.CurrentSort);

        model.Descending = true;
        Assert.False(model.Ascending);
        // Three assignments give two callbacks, so not every assignment reaches the parent.
        Assert.Equal(2, changes);
    }
}
