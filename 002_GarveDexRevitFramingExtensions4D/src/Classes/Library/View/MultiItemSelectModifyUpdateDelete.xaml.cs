/*
 * Code-behind for a XAML-defined control whose constructor only builds its markup content through
 * InitializeComponent.
 */
using System.Windows;
using MultiSelectItemsControl = GarveDex.Revit.FramingExtensions4D.Classes.Library.View.MultiSelectItemsControl;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiItemSelectModifyUpdateDelete.xaml
    /// </summary>
    public partial class MultiItemSelectModifyUpdateDelete
    {
        public MultiItemSelectModifyUpdateDelete()
        {
            InitializeComponent();
        }
    }
}
