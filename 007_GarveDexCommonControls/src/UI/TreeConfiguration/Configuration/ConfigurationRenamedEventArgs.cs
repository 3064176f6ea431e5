/*
 * Event data pairing a renamed configuration's identifier with its name; the constructor takes the
 * name first, so swapped string arguments still compile.
 */
using System;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationRenamedEventArgs : EventArgs
    {
        public readonly string ConfigurationId;

        public readonly string ConfigurationName;

        public ConfigurationRenamedEventArgs(string configurationName, string configurationId)
        {
            ConfigurationName = configurationName;
            ConfigurationId = configurationId;
        }
    }
}
