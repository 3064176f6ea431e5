using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarveDex.Common.ExtensionMethods
{
    public static partial class DataGridExtensions
    {
        /// <summary>
        /// Typing a letter or digit selects the next row whose text starts with it, after the selected row, wrapping
        /// round to the first.
        /// </summary>
        public static void SelectRowByKeyPress(this DataGrid dataGrid, Key key)
        {
            string typed = new KeyConverter().ConvertToInvariantString(key);
            if (string.IsNullOrEmpty(typed) || typed.Length != 1 || !char.IsLetterOrDigit(typed[0]))
            {
                return;
            }

            int count = dataGrid.Items.Count;
            for (int step = 1; step <= count; step++)
            {
                int index = (dataGrid.SelectedIndex + step + count) % count;
                object item = dataGrid.Items[index];
                if (item?.ToString().StartsWith(typed, StringComparison.OrdinalIgnoreCase) == true)
                {
                    dataGrid.SelectedIndex = index;
                    dataGrid.ScrollIntoView(item);
                    return;
                }
            }
        }
    }
}
