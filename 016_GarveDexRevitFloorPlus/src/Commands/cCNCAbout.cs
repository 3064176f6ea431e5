/*
 * Shows a second about dialog that also receives the current component's display name and a
 * localized title built from it. It calls cAbout.Init first, so language and app domain setup
 * match the plain about command.
 */
using Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.Forms.About;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cCncAbout : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        cAbout.Init();

        string compId = "";

        FramingToolAndCncAbout.ShowAboutInfo(
            CurrentPackage.InstalledPackage,
            CurrentPackage.Package,
            CurrentComponentId.Id,
            compId,
            CurrentComponent.Component.DisplayName,
            string.Format(Localization.GetString(nameof(cCncAbout)), CurrentComponent.Component.DisplayName)
        );

        return Result.Succeeded;
    }
}
