/*
 * Revit external command that starts a Core run named after this class and returns the Result Core
 * holds after Start.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.TemplateProject;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cLoadAnnotationSymbols : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // nameof turns the class name into both Action and the localization key, so both are
        // "cLoadAnnotationSymbols".
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cLoadAnnotationSymbols),
            TransactionName = Localization.GetString(nameof(cLoadAnnotationSymbols))
        };
        core.Start();
        return core.Result;
    }
}
