/*
 * Code-behind for MeasurementNearDetailsView; it only builds the controls from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for MeasurementNearDetailsView.xaml
/// </summary>
public partial class MeasurementNearDetailsView : UserControl
{
    public MeasurementNearDetailsView()
    {
        InitializeComponent();
    }
}
