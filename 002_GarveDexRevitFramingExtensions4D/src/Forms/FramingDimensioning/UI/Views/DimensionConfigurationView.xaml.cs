/*
 * Code-behind for DimensionConfigurationView; it has no logic beyond building its XAML.
 */
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for DimensionConfigurationView.xaml
/// </summary>
public partial class DimensionConfigurationView : UserControl
{
    public DimensionConfigurationView()
    {
        InitializeComponent();
    }

}
