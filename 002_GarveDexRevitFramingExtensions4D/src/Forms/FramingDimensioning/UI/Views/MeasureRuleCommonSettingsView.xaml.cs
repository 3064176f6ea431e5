/*
 * Code-behind for MeasureRuleCommonSettingsView; it builds the XAML and enables GongSolutions drag
 * and drop on the OrderedMeasureDetails element.
 */
using System.Windows.Controls;

using GongSolutions.Wpf.DragDrop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for MeasureRuleCommonSettingsView.xaml
/// </summary>
public partial class MeasureRuleCommonSettingsView : UserControl
{
    public MeasureRuleCommonSettingsView()
    {
        InitializeComponent();
        // OrderedMeasureDetails is created by InitializeComponent, so drag and drop can only be
        // enabled after it. Being both source and target lets items be dragged and dropped within
        // that same element.
        DragDrop.SetIsDragSource(OrderedMeasureDetails, true);
        DragDrop.SetIsDropTarget(OrderedMeasureDetails, true);
    }
}
