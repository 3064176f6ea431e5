/*
 * Code-behind for MeasureDetailsSectionView; it only builds the controls from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for MeasureDetailsSectionView.xaml
/// </summary>
public partial class MeasureDetailsSectionView : UserControl
{
    public MeasureDetailsSectionView()
    {
        InitializeComponent();
    }
}
