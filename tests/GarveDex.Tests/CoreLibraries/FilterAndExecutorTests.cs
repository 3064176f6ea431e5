/*
 * Unit tests for two shared pieces: an AND filter that holds an inverted AND filter and passes
 * Reset down to its members, and an action executor that holds queued actions until the external
 * event for the application is raised.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using Xunit;

namespace GarveDex.Tests.CoreLibraries;

public class FilterAndExecutorTests
{
    private class Positive : IFilter<int>
    {
        public int Resets;
        public bool Belongs(int item) => item > 0;
        public void Reset() => Resets++;
    }

    [Fact]
    public void CompositeFilterKeepsWhatEveryFilterKeeps()
    {
        var positive = new Positive();
        ICompositionFilter<int> filter = new CompositeElementAndFilter<int>();
        filter.Filters.Add(positive);
        // Traced over -2, 1, 2, 3, 4: the positive filter drops -2 and the inverted inner AND
        // drops 1 and 3. The expected result 2, 4 holds only if the empty filter lets 1 and 3
        // through.
        filter.Filters.Add(new InverseFilter<int>(new CompositeElementAndFilter<int> { Filters = { new EmptyFilter<int>(), new Odd() } }));

        Assert.Equal(new[] { 2, 4 }, new List<int> { -2, 1, 2, 3, 4 }.FindAll(filter.Belongs));
        filter.Reset();
        Assert.Equal(1, positive.Resets);
    }

    private class Odd : IFilter<int>
    {
        public bool Belongs(int item) => item % 2 != 0;
        public void Reset() { }
    }

    [Fact]
    public void ActionExecutorRunsQueuedActionsWhenRevitIsIdle()
    {
        var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
        var executor = new ActionExecutor(app);
        var done = new List<string>();

        executor.Execute(() => done.Add("first"));
        executor.Execute(() => done.Add("second"));
        Assert.Empty(done);

        // Nothing has run before this call; raising the event runs both queued actions in the
        // order they were queued.
        ExternalEvent.ExecuteRaised(app);
        Assert.Equal(new[] { "first", "second" }, done);
    }
}
