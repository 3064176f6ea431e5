/*
 * Shows the about dialog for the installed package and prepares the add-in's language and app
 * domain. Init is public and static so other about commands can run the same setup before their
 * own dialog. Execute reports success once the dialog call returns.
 */
using GarveDex.CommonControls.About;
using GarveDex.Revit.FloorPlus.Properties;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.WebUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cAbout : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        Init();
            
        string compId = "";
        FormAbout.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, compId);
        return Result.Succeeded;
    }

    public static void Init()
    {
        // The language is set first because the next call takes it as an argument.
        Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

        // The help URL comes from cEHelp, so a component EHelpUrl parameter also reaches this
        // setup.
        ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language,
            ResourcesMetal.ApplicationData_ProductH40,
            ResourcesMetal.ApplicationData_SubProductH40,
            cEHelp.GetHelpUrl());

        //For update prog we have to use the orginal language
        Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
    }
}
