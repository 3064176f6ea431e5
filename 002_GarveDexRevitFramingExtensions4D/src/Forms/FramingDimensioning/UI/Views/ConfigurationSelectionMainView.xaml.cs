/*
 * Dialog for choosing a configuration. It applies the given view initializer, binds the view
 * model, and closes with the view model's bool result when the view model raises Close. The Close
 * subscription is removed on that path and whenever the window closes, so the view model keeps no
 * reference to the window.
 */
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Common.UI.ViewInitialization.ViewInitiliazers;

using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Wpf.Preload;
using System.ComponentModel;

using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
public partial class ConfigurationSelectionMainView : Window
{
    /// <summary>
    /// Falls back to an EmptyViewInitializer when no initializer is given.
    /// </summary>
    public ConfigurationSelectionMainView(ViewModelBaseForDetails viewModel) : this(viewModel, new EmptyViewInitializer())
    {

    }

    public ConfigurationSelectionMainView(ViewModelBaseForDetails viewModel, IViewInitializer viewInitializer)
    {
        Preloader.Load();
        InitializeComponent();
        viewInitializer.InitializeView(this);
        DataContext = viewModel;
        viewModel.Close += CloseView;
        Closing += ViewClosing;
    }

    /// <summary>
    /// The constructor accepts the base type, but here the DataContext must be a
    /// ConfigurationSelectionMainViewModel or the cast throws.
    /// </summary>
    private void ViewClosing(object sender, CancelEventArgs e)
    {
        ((ConfigurationSelectionMainViewModel)DataContext).Close -= CloseView;
    }

    private void CloseView(bool result)
    {
        ((ConfigurationSelectionMainViewModel)DataContext).Close -= CloseView;
        // DialogResult becomes the value that ShowDialog returns to the caller.
        DialogResult = result;
        Close();
    }
}
