/*
 * Code-behind for SplitDimensionsView; it has no logic beyond building its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for SplitDimensionsView.xaml
/// </summary>
public partial class SplitDimensionsView : UserControl
{
    public SplitDimensionsView()
    {
        InitializeComponent();
    }
}
