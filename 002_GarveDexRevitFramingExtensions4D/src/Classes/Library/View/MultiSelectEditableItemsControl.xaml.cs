using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectEditableItemsControl.xaml
    /// </summary>
    public partial class MultiSelectEditableItemsControl
    {
        public MultiSelectEditableItemsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resize the column to fit the colum content
        /// </summary>
        private void DataGrid_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                dg.Columns[0].Width = 0;
                dg.UpdateLayout();
                dg.Columns[0].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            }
            catch
            {
                // ignore
            }
        }
    }
}
