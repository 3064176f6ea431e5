/*
 * A XAML binding preset to the application's Settings.Default in two-way mode, so a bound control
 * reads and writes that setting by its path.
 */
using System.Windows.Data;
using GarveDex.Revit.FramingExtensions4D.Properties;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class SettingBindingExtension : Binding
    {
        public SettingBindingExtension()
        {
            Initialize();
        }

        public SettingBindingExtension(string path) : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            Source = Settings.Default;
            Mode = BindingMode.TwoWay;
        }
    }
}
