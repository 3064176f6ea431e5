/*
 * Runs each SortAndCope command through IExternalCommand.Execute, as Revit would call it, and
 * checks what the caller gets back. The coping commands must fail, show the licence-refusal text
 * and leave the model unchanged. The develop, about, help and update commands must succeed or
 * return their addresses. Each test builds its own CopingModel. Any dialog is answered by a timer
 * that starts before Execute and is disposed once Execute returns.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.SortAndCope.Commands;
using Xunit;

namespace GarveDex.Tests.SortAndCope;

/// <summary>
/// The commands as Revit runs them: each coping command hands its action to Core, whose licence check
/// refuses, so nothing is coped.
/// </summary>
[Collection("SortAndCope")]
public class CommandTests
{
    /// <summary>
    /// One case per coping command type. Each type is created through its parameterless
    /// constructor, so a command that needs constructor arguments cannot be listed here.
    /// </summary>
    [Theory]
    [InlineData(typeof(CommadCope))]
    [InlineData(typeof(CommandChangeCopingDistance))]
    [InlineData(typeof(CommandCoping2Columns))]
    [InlineData(typeof(CommandCopingAlong))]
    [InlineData(typeof(CommandCopingAlong1))]
    [InlineData(typeof(CommandCopingAlong2))]
    [InlineData(typeof(CommandCopingBetween))]
    [InlineData(typeof(CommandCopingColumns))]
    [InlineData(typeof(CommandCopingColumns2Beams))]
    [InlineData(typeof(CommandCopingTruss))]
    [InlineData(typeof(CommandRemoveCopings))]
    [InlineData(typeof(CommandcCopingSelected))]
    public void CopingCommandEndsInTheLicenceRefusal(Type commandType)
    {
        var model = new CopingModel();
        // The joist runs from (10,-10) to (10,0) and ends on the main beam at its middle, so every
        // coping rule would have something to cope if the licence let it.
        var main = model.Beam(0, 0, 20, 0);
        var joist = model.Beam(10, -10, 10, 0);
        model.Select(main, joist);
        var command = (IExternalCommand)Activator.CreateInstance(commandType);
        var message = "";

        // The message text goes to the console, so it is captured around Execute to check which
        // refusal was shown.
        var (result, shown) = CopingModel.Shown(() => command.Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet()));

        Assert.Equal(Result.Failed, result);
        Assert.Contains(CopingModel.Text("messageLicenceRefused"), shown);
        Assert.Empty(main.GetCopingIds());
        Assert.Empty(joist.GetCopingIds());
        // If no element was modified, no change was committed, whether through a coping, an
        // extension or a coping distance.
        Assert.Empty(model.Document.ModifiedElementIds);
    }

    [Fact]
    public void DevelopChangesNothing()
    {
        var model = new CopingModel();
        model.Beam(0, 0, 20, 0);
        var message = "";

        // The beam is there so an unwanted change would show up in ModifiedElementIds.
        Assert.Equal(Result.Succeeded, new cDevelop().Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet()));
        Assert.Empty(model.Document.ModifiedElementIds);
    }

    [Fact]
    public void AboutShowsSortAndCope()
    {
        var model = new CopingModel();
        var message = "";
        string caption = null;

        // The answer runs only on a modal FormAbout. It records the caption and closes the form,
        // which lets Execute return.
        using (CopingModel.Answer(form => form is GarveDex.CommonControls.About.FormAbout, form => { caption = form.Text; form.Close(); }))
            Assert.Equal(Result.Succeeded, new About().Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet()));

        // Only the product suffix is fixed. Whatever comes before the space is not checked.
        Assert.EndsWith(" SortAndCope", caption);
    }

    [Fact]
    public void HelpOpensTheSortAndCopeHelpPage()
    {
        Assert.Equal("http://www.vendor.example/products/sortcope/e-help", EHelpWeb.GetHelpURL());
    }

    [Fact]
    public void UpdateOpensTheUpdatesPage()
    {
        // Checks only that the getter returns the class's own UpdateUrl, whatever that value is.
        Assert.Equal(commandUpdate.UpdateUrl, commandUpdate.GetUpdateURL());
    }
}
