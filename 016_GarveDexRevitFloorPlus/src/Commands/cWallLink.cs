/*
 * Wall link command that routes through Core from Execute or from Start, which also accepts an
 * optional callback and a flag choosing Start or StartProtected. Start here is an instance method,
 * so outside callers need a cWallLink object.
 */
using System;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cWallLink : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return Start(commandData.Application);
    }

    /// <summary>
    /// Not static, unlike Start on the other commands, so it must be called on an instance.
    /// </summary>
    public Result Start(UIApplication uiApp, Action? calledFromCLT = null, bool checkForLicence = true)
    {
        var core = new Core
        {
            UiApp = uiApp,
            Action = nameof(cWallLink),
            TransactionName = Localization.GetString(nameof(cWallLink)),
            CalledFromCLT = calledFromCLT
        };

        // Execute keeps the default true, so Revit always goes through Start; StartProtected runs
        // only when a caller passes false.
        if (checkForLicence)
            core.Start();
        else
            core.StartProtected();

        return core.Result;
    }

    /// <summary>
    /// Returns true unconditionally.
    /// </summary>
    public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
    {
        return true;
    }
}
