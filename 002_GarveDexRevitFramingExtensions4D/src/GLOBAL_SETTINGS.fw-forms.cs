using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>
        /// As <see cref="IsAnyBeamPresentIfNoPromptToLoad"/>; the details' types (made where none are given) become the
        /// tool's details (<see cref="GlobalDetailsStatic"/>).
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(Document doc, ref BeamTypesCahce globalDetails)
        {
            globalDetails ??= DefaultSettingsUtilities.InitMaterialClassTypes(doc);
            GlobalDetailsStatic = globalDetails;
            return IsAnyBeamPresentIfNoPromptToLoad(doc);
        }
    }
}
