/*
 * Revit external command that builds a Core from the running application and this class's name,
 * starts it, and returns its Result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.TemplateProject;

/// <summary>
/// Revit opens no transaction around Execute in Manual mode, so the transaction named below is left
/// to the code behind Core.Start.
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cRevitTemplateFilePathConfiguration : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cRevitTemplateFilePathConfiguration),
            TransactionName = Localization.GetString(nameof(cRevitTemplateFilePathConfiguration))
        };
        core.Start();
        return core.Result;
    }
}
