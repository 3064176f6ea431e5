/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace GarveDex.BimTreeCore.UI.Model
{
    public partial class NavigationTreeView : UserControl
    {
        public NavigationTreeView()
        {
            InitializeComponent();
        }
    }
}
