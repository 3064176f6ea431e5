using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// An opening of a frame takes the opening configuration it is to be framed with: a copy of its settings, under
    /// its name.
    /// </summary>
    public static class FrameOpeningSettingsApplier
    {
        public static void ApplyDefault(FrameOpening opening, FrameInfoOpeningConfig configuration, Document doc, TotalFrame frame)
        {
            if (opening == null || configuration == null)
                return;

            opening.OpeningSettings = configuration.CloneXML();
            opening.InitialConfigurationName = configuration.ConfigurationName;
        }
    }
}
