/*
 * WPF user control that lists the stud mark parameters of a given mark configuration in an
 * editable data grid.
 */
#region Namespaces

using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Wpf.Extensions;
using System.Windows.Controls;

#endregion
namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Interaction logic for ElementMarkControl.xaml
    /// </summary>
    public partial class ElementMarkControl : UserControl
    {
        public ElementMarkControl()
        {
            InitializeComponent();
        }

        public ElementMarkControl(MarkConfig markConf) : this()
        {
          
            // This runs after the chained constructor has built dataGrid1 from the XAML; without
            // that call the field would still be null here.
            dataGrid1.ItemsSource = markConf.StudsMarkParameters;
        }
    }
}
