using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Where the framing keeps its settings files.
    /// </summary>
    public static class FramingConfigurationPathConfigUtils
    {
        public static string GetPathSettings()
        {
            return ApplicationData.GetApplicationDataAndToolFolder();
        }
    }
}
