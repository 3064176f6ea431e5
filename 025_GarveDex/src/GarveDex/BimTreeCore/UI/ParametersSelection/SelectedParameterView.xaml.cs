/*
 * Passes each key pressed in the available or selected parameter grid to SelectRowByKeyPress,
 * using the preview event so the grid receives the key afterwards.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using GarveDex.Common.ExtensionMethods;

namespace GarveDex.BimTreeCore.UI.ParametersSelection
{
    public partial class SelectedParameterView : UserControl
    {
        public SelectedParameterView()
        {
            InitializeComponent();
        }

        private void AvailableParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any exception from the row selection is swallowed here, so a key press does not
            // surface an error.
            try
            {
                // The pattern check skips the call when the handler is attached to something other
                // than a DataGrid.
                if(sender is DataGrid dataGrid)
                {
                    dataGrid.SelectRowByKeyPress(e.Key);
                }
            }
            catch (Exception) { }
        }

        private void SelectedParametersDatagrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if(sender is DataGrid dataGrid)
                {
                    dataGrid.SelectRowByKeyPress(e.Key);
                }
                
            }
            catch (Exception) { }

        }

       
    }
}
