/*
 * Wall-profile framing command whose Execute configures a new Core with the application, the
 * action "cFrameWallProfile" and a localized transaction name, starts it and returns its Result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cFrameWallProfile : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core();
        core.UiApp = commandData.Application;
        core.Action = nameof(cFrameWallProfile);
        core.TransactionName = Localization.GetString(nameof(cFrameWallProfile));
        core.Start();
        return core.Result;
    }

    /// <summary>
    /// Returns true whatever the application or category set.
    /// </summary>
    public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
    {
        return true;
    }
}
