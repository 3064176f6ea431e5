/*
 * Code-behind for CutMeasureSettingsView; it only builds the controls defined in the XAML, which
 * binds to whatever DataContext it is given.
 */
using GarveDex.Common.UI.MVVM;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Wpf.Preload;
using System.Windows;
using System.Windows.Controls;
namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for CutMeasureSettingsView.xaml
/// </summary>
public partial class CutMeasureSettingsView : UserControl
{
    public CutMeasureSettingsView()
    {
        InitializeComponent();
    }
}
