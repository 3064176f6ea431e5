/*
 * A WPF window that can shrink to a narrow strip and expand again, with square corners and no
 * minimize or maximize buttons. The view model becomes the DataContext. After the first real
 * resize, OnWindowSizeChanged records the window's natural width and stops the width from
 * following content. From then on, the template's collapse button switches between that width and
 * the collapsed width, swapping its arrow icon and blanking the title while collapsed.
 * SetStartAsCollapsed can be called to make the window begin collapsed.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Wpf.Extensions;
using GarveDex.Wpf.Preload;
using GarveDex.Wpf.Styles.Controls;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
public partial class CollapsableAsyncMainView : Window
{
    #region Attributes
    /// <summary>
    /// Width in device-independent units while collapsed; both IsCollapsed and the collapse button
    /// compare Width against it.
    /// </summary>
    private double _widthCollapsed = 59;
    /// <summary>
    /// Natural width, captured once in OnWindowSizeChanged; zero means it has not been captured
    /// yet, and expanding restores Width to it.
    /// </summary>
    private double _widthOnStart;
    /// <summary>
    /// Set by SetStartAsCollapsed so the collapsed width is applied again after OnWindowSizeChanged
    /// resets Width to the natural width.
    /// </summary>
    private bool _startCollapsed;
    private string _title = string.Empty;
    #endregion

    /// <summary>
    /// Native DWM call used only to change corner rounding; the caller discards its result, so a
    /// failure leaves the default corners.
    /// </summary>
    [DllImport("dwmapi.dll")]
    private static extern int DwmSetWindowAttribute(
        IntPtr hwnd,
        int attr,
        ref DwmWindowCornerPreference data,
        int dataSize);

    /// <summary>
    /// Values for the corner-preference attribute; only DWMWCP_DONOTROUND is passed.
    /// </summary>
    private enum DwmWindowCornerPreference
    {
        DWMWCP_DEFAULT = 0,
        DWMWCP_DONOTROUND = 1,
        DWMWCP_ROUND = 2,
        DWMWCP_ROUNDSMALL = 3
    }

    /// <summary>
    /// Preloader.Load runs before InitializeComponent so what it loads is in place when the XAML is
    /// parsed; title is kept so it can be restored after a collapse.
    /// </summary>
    public CollapsableAsyncMainView(AsyncMainViewModel viewModel, string title = null)
    {
        _title = title;
        Preloader.Load();
        InitializeComponent();
        this.DataContext = viewModel;
        this.SizeChanged += this.OnWindowSizeChanged;
        this.SourceInitialized += OnSourceInitialized;
    }

    private void OnSourceInitialized(object sender, EventArgs e)
    {
        // The window handle exists only from SourceInitialized onward, which is why the corners
        // are set here and not in the constructor.
        var hwnd = new WindowInteropHelper(this).Handle;
        SetWindowSharpCorners(hwnd);
    }

    private void SetWindowSharpCorners(IntPtr hwnd)
    {
        var preference = DwmWindowCornerPreference.DWMWCP_DONOTROUND;
        // 33 is the DWM window-corner-preference attribute; its data is int-sized because the enum
        // is int-backed.
        _ = DwmSetWindowAttribute(hwnd, 33, ref preference, sizeof(int));
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        // The button sits in the window template, so its TemplatedParent is the window that
        // applies that template.
        var parentWindow = ((FrameworkElement)sender).TemplatedParent as Window;
        parentWindow.Close();
    }

    protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
    {
        var newWidth = e.NewSize.Width;

        var prevWidth = e.PreviousSize.Width;

        //// Window size is 0 at the beginning
        if (_widthOnStart == 0 && prevWidth != 0)
        {
            // Runs once: the first change from zero is skipped and the next change records its new
            // width, e.g. 0→380 is skipped and 380→400 stores 400. Switching SizeToContent to
            // Height stops the width from following content, so later Width assignments hold.
            _widthOnStart = newWidth;
            this.SizeToContent = SizeToContent.Height;
            this.Width = newWidth;
            //Apply collapsed state
            if (_startCollapsed)
            {
                // SetStartAsCollapsed sets the flag to true again, so it is cleared right
                // afterwards.
                SetStartAsCollapsed();
                _startCollapsed = false;
            }
        }
    }

    public override void OnApplyTemplate()
    {
        // The collapse button comes from the control template, so it can only be found and wired
        // after the template is applied.
        var button = GetTemplateChild("btnCollapse");
        if (button is Button btnCollapse)
        {
            btnCollapse.Click += this.btnCollapseClick;
        }

        base.OnApplyTemplate();
    }

    public void SetStartAsCollapsed()
    {
        // If called before the natural width is captured, the flag makes OnWindowSizeChanged
        // collapse the window again after it resets Width. Before the template is applied,
        // GetTemplateChild finds no button, so the icon swap is skipped.
        _startCollapsed = true;
        var button = GetTemplateChild("btnCollapse");
        this.Width = _widthCollapsed;
        if (button is Button btnCollapse)
        {
            ((XamlImage)btnCollapse.Content).SetResourceReference(Control.TemplateProperty, "Icon_ArrowsRight");
        }
    }

    public bool IsCollapsed()
    {
        // Uses a tolerance of one unit, so a width of 59.5 still counts as collapsed.
        return Math.Abs(Width - _widthCollapsed) < 1;
    }

    private void btnCollapseClick(object sender, RoutedEventArgs e)
    {
        //Expand
        if (Width == _widthCollapsed)
        {
            // Expands only when Width equals the collapsed width exactly; any other width takes
            // the collapse branch.
            Width = _widthOnStart;
            ((XamlImage)((Button)sender).Content).SetResourceReference(Control.TemplateProperty, "Icon_ArrowsLeft");
            Title = _title;
        }
        //Collapse
        else
        {
            Width = _widthCollapsed;
            ((XamlImage)((Button)sender).Content).SetResourceReference(Control.TemplateProperty, "Icon_ArrowsRight");
            // The title stays blank while collapsed and is restored from _title on expand.
            this.Title = "";
        }
    }

    // Method to hide the minimize and maximize buttons
    protected override void OnSourceInitialized(EventArgs e)
    {
        // Calling base first raises SourceInitialized, so the square corners are applied before
        // the title-bar buttons are hidden.
        base.OnSourceInitialized(e);
        this.HideMinimizeAndMaximizeButtons();
    }
}
