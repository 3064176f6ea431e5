/*
 * Declares a workshop manager with a configuration name, a read-only view configuration, and a
 * handler whose signature matches PropertyChangedEventHandler for item changes.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public interface IWorkShopmanager
    {
        void OnItemPropertyChanged(object sender , PropertyChangedEventArgs e);

        string ConfigurationName
        {
            get; set;
        }

        IViewConfig ViewsConfig
        {
            get;
        }
    }
}
