/*
 * Event data giving the identifier string of a duplicated configuration, fixed at construction for
 * handlers.
 */
using System;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationDuplicatedEventArgs : EventArgs
    {
        public readonly string ConfigurationId;

        public ConfigurationDuplicatedEventArgs(string configurationId)
        {
            ConfigurationId = configurationId;
        }
    }
}
