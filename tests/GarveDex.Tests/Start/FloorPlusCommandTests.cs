/*
 * Runs every FloorPlus command that hands its work to Core and checks that each fails with the
 * licence-refusal key in the console output. The about commands are checked separately: they must
 * show the about box and succeed. The command list is built by reflection over the FloorPlus
 * commands namespace, so a new command there is tested without being listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.CommonControls.About;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Start;

/// <summary>
/// FloorPlus's commands as Revit runs them: each hands its action to Core, whose licence check refuses.
/// </summary>
[Collection("Start")]
public class FloorPlusCommandTests
{
    /// <summary>
    /// These commands do their own work instead of going to Core, so the licence theory skips them.
    /// </summary>
    static readonly Type[] OwnWork = { typeof(cAbout), typeof(cCncAbout), typeof(cEHelp), typeof(cUpdate) };

    public static IEnumerable<object[]> CoreCommands()
    {
        Type[] types;
        try
        {
            // GetTypes can throw when some types in the assembly fail to load.
            types = typeof(cAbout).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            // The exception still carries the types that loaded. The ones that failed are null and
            // are dropped.
            types = e.Types.Where(t => t != null).ToArray();
        }
        // Only concrete IExternalCommand types in the commands namespace are kept. They are sorted
        // so the theory cases come in a fixed order, and each is passed by full name.
        return types.Where(t => t.Namespace?.StartsWith("GarveDex.Revit.FloorPlus.Commands") == true
                && typeof(IExternalCommand).IsAssignableFrom(t) && !t.IsAbstract && !OwnWork.Contains(t))
            .OrderBy(t => t.FullName).Select(t => new object[] { t.FullName });
    }

    static Result Run(IExternalCommand command)
    {
        var message = "";
        // The UIApplication has no document, because these commands are expected to stop at the
        // licence check.
        return command.Execute(new ExternalCommandData(new UIApplication(new Autodesk.Revit.ApplicationServices.Application())), ref message, new ElementSet());
    }

    [Theory]
    [MemberData(nameof(CoreCommands))]
    public void CommandEndsInTheLicenceRefusal(string commandName)
    {
        var command = (IExternalCommand)Activator.CreateInstance(typeof(cAbout).Assembly.GetType(commandName));

        var (result, shown) = CopingModel.Shown(() => Run(command));

        Assert.Equal(Result.Failed, result);
        // Here the raw key prefixed with "$" is matched, where CommandTests matches the localized
        // text.
        Assert.Contains("$messageLicenceRefused", shown);
    }

    [Theory]
    [InlineData(typeof(cAbout))]
    [InlineData(typeof(cCncAbout))]
    public void AboutShowsTheAboutBox(Type commandType)
    {
        string caption = null;

        using (CopingModel.Answer(form => form is FormAbout, form => { caption = form.Text; form.Close(); }))
            Assert.Equal(Result.Succeeded, Run((IExternalCommand)Activator.CreateInstance(commandType)));

        // Only that the about box appeared is checked, not its caption.
        Assert.NotNull(caption);
    }
}
