/*
 * Starts the secondary-frame action through Core, either from Revit's Execute or from other code
 * through the static Start. Start can also pass a callback and choose which Core start method
 * runs, and Core's Result is returned either way.
 */
using System;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cAddSecondaryFrame : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return Start(commandData.Application);
    }

    public static Result Start(UIApplication uiApp, Action? calledFromCLT = null, bool checkForLicence = true)
    {
        var core = new Core();
        core.UiApp = uiApp;
        core.Action = nameof(cAddSecondaryFrame);
        core.TransactionName = Localization.GetString(nameof(cAddSecondaryFrame));
        // Null when Revit invokes the command, because Execute passes no callback.
        core.CalledFromCLT = calledFromCLT;
        // True, which is the default and what Execute uses, calls Start; false calls
        // StartProtected instead.
        if (checkForLicence)
            core.Start();
        else
            core.StartProtected();
        return core.Result;
    }
}
