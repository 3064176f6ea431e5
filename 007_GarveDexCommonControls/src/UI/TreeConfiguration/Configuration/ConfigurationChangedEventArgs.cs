/*
 * Carries the configuration view model of type T to handlers of a configuration-changed event.
 */
using System;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationChangedEventArgs<T> : EventArgs
    {
        public readonly T ConfigVm;

        public ConfigurationChangedEventArgs(T configVm)
        {
            ConfigVm = configVm;
        }
    }
}
