/*
 * Event data naming, by its identifier string, the configuration that was deleted, fixed at
 * construction.
 */
using System;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationDeletedEventArgs : EventArgs
    {
        public readonly string ConfigurationId;

        public ConfigurationDeletedEventArgs(string configurationId)
        {
            ConfigurationId = configurationId;
        }
    }
}
