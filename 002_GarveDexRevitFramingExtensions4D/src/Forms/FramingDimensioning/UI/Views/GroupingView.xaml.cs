using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
/// <summary>
/// Interaction logic for GroupingView.xaml
/// </summary>
public partial class GroupingView : UserControl
{
    public GroupingView()
    {
        InitializeComponent();
    }
}
