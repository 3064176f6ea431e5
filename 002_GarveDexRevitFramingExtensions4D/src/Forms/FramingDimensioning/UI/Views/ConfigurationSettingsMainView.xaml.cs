/*
 * Settings dialog whose closing is driven by its view model. A Close event from the view model
 * ends the dialog with its result. Closing the window any other way reports false to the view
 * model and clears the DataContext.
 */
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Common.UI.ViewInitialization.ViewInitiliazers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Wpf.Preload;
using System.ComponentModel;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
public partial class ConfigurationSettingsMainView : Window
{
    public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel) : this(viewModel, new EmptyViewInitializer())
    {

    }

    public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel, IViewInitializer viewInitializer)
    {
        InitializeComponent();
        viewInitializer.InitializeView(this);
        DataContext = viewModel;
        viewModel.Close += CloseView;
        Closing += ViewClosing;
    }
    private void ViewClosing(object sender, CancelEventArgs e)
    {
        // Both handlers are removed before the view model is told, so a Close raised during its
        // CloseView call no longer reaches this window.
        Closing -= ViewClosing;
        ((ConfigurationSettingsMainViewModel)DataContext).Close -= CloseView;
        ((ConfigurationSettingsMainViewModel)DataContext).CloseView(false);
        DialogResult = false;
        DataContext = null;
    }

    private void CloseView(bool result)
    {
        // ViewClosing is detached first; otherwise the cancel path would run during Close,
        // overwrite DialogResult with false and clear the DataContext.
        Closing -= ViewClosing;
        ((ConfigurationSettingsMainViewModel)DataContext).Close -= CloseView;
        DialogResult = result;
        Close();
    }
}
