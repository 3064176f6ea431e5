using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

// OpenFramingConfigurationWindow moved here unchanged from MultiHostMiscServices.cs: the framing configuration
// command runs it while the class's other members are not in the build yet.
public static partial class MultiHostMiscServices
{
    public static Result OpenFramingConfigurationWindow(Document doc)
    {
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);
        var results = Result.Succeeded;
        var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(doc);
        if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(doc, ref globalDetails))
        {
            results = Result.Failed;
        }
        else
        {
            results = new FramingConfigurationsShower().OpenFramingConfigurationWindow(GLOBAL_SETTINGS
                .GlobalBeamsCache, globalDetails, doc);
        }

        if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
            GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(doc);
        return results;
    }
}
