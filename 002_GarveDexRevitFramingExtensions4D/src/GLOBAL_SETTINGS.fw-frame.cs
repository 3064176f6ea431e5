using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>
        /// The document holds a framing (beam) type; where it holds none the user is told to load the framing
        /// families (cLoadFamiliesAndSchedules) first.
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoad(Document doc)
        {
            DocumentStatic = doc;
            if (IsAnyBeamPresent())
            {
                return true;
            }

            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageNoFramingTypesLoadFamilies"), System.Windows.Forms.MessageBoxIcon.Warning);
            return false;
        }
    }
}
