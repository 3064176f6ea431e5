/*
 * Main dialog for dimension configuration. The view model's Close event ends it with that result.
 * Any other way of closing reports false to the view model, sets DialogResult to false and clears
 * the DataContext. The view model's data load is started from the first Loaded event, not from the
 * constructor.
 */
using GarveDex.Common.UI.ViewInitialization;
using GarveDex.Common.UI.ViewInitialization.ViewInitiliazers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Wpf.Preload;
using System;
using System.ComponentModel;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
public partial class DimensionConfigurationMainView : Window
{
    #region Constructor
    public DimensionConfigurationMainView(DimensionConfigurationMainViewModel viewModel) : this(viewModel, new EmptyViewInitializer())
    {

    }

    /// <summary>
    /// Preloader.Load runs ahead of InitializeComponent, and the DataContext is set before Loaded
    /// can fire, so Load can cast it safely.
    /// </summary>
    public DimensionConfigurationMainView(DimensionConfigurationMainViewModel viewModel, IViewInitializer viewInitializer)
    {
        Preloader.Load();

        InitializeComponent();
        viewInitializer.InitializeView(this);
        this.DataContext = viewModel;

        this.Loaded += Load;
        viewModel.Close += CloseView;
        Closing += ViewClosing;

    }
    #endregion

    #region View
    private void ViewClosing(object sender, CancelEventArgs e)
    {
        // Removing itself and Close first keeps either handler from running again while the view
        // model is told that the dialog was dismissed.
        Closing -= ViewClosing;
        ((DimensionConfigurationMainViewModel)DataContext).Close -= CloseView;
        ((DimensionConfigurationMainViewModel)DataContext).CloseView(false);
        DialogResult = false;
        DataContext = null;
    }

    private void CloseView(bool result)
    {
        // Without this detach, Close would run ViewClosing, which sets DialogResult back to false
        // and clears the DataContext.
        Closing -= ViewClosing;
        ((DimensionConfigurationMainViewModel)DataContext).Close -= CloseView;
        DialogResult = result;
        Close();
    }

    private void Load(object sender, EventArgs args)
    {
        // Detaching first makes the view model's Load run at most once, even if the window raises
        // Loaded again.
        this.Loaded -= Load;
        ((DimensionConfigurationMainViewModel)DataContext).Load();
    }
    #endregion
}
