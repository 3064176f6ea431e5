/*
 * Checks how OrderByViewModel picks its selected order out of three provided entries, and that
 * each selection is published through a Prism ItemChangedEvent.
 */
using System.Collections.Generic;
using GarveDex.Common.Events;
using GarveDex.Common.Ordering;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.CommonControls.UI.Ordering;
using Prism.Events;
using Xunit;

namespace GarveDex.Tests.UiLibraries;

public class OrderingTests
{
    private class Order : IOrderBy<List<string>>
    {
        public string Guid { get; set; }
    }

    private class Orders : IProvider<List<IOrderBy<List<string>>>>
    {
        public List<IOrderBy<List<string>>> Provide() => new() { new Order { Guid = "a" }, new Order { Guid = "b" }, new Order { Guid = "c" } };
    }

    [Fact]
    public void SelectionFallsBackFromTheGuidToTheDefaultThenToTheFirstAndIsPublished()
    {
        var aggregator = new EventAggregator();
        var published = new List<string>();
        aggregator.GetEvent<ItemChangedEvent<IOrderBy<List<string>>>>().Subscribe(order => published.Add(order.Guid));

        // The arguments are the initial guid "b", the aggregator, the provider and the default
        // guid "c". "b" exists, so it is selected.
        var viewModel = new OrderByViewModel<string>("b", aggregator, new Orders(), "c");
        Assert.Equal("b", viewModel.SelectedItem.Guid);

        // An unknown guid falls back to the default "c".
        viewModel.SetSelected("missing");
        Assert.Equal("c", viewModel.SelectedItem.Guid);

        // Neither guid exists here, so this model falls back to the first entry "a". The published
        // "b", "c", "a" shows that each constructor publishes its first selection too.
        new OrderByViewModel<string>("missing", aggregator, new Orders(), "also missing");
        Assert.Equal(new[] { "b", "c", "a" }, published);
    }
}
