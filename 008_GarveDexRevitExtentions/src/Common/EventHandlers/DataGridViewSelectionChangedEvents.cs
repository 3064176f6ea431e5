using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.Extentions.Common.Forms;

namespace GarveDex.Revit.Extentions.Common.EventHandlers
{
    public static class DataGridViewSelectionChangedEvents
    {
        /// <summary>
        /// Selects in the document the elements of the logger rows selected in the grid.
        /// </summary>
        public static void LoggerDataGrid_SelectionChanged(object sender, System.EventArgs e)
        {
            var ids = new List<ElementId>();
            foreach (DataGridViewRow row in ((DataGridView)sender).SelectedRows)
                ids.Add(new ElementId((long)row.Cells[LoggerByDataTable.ElementIdColumn].Value));
            new UIDocument(LoggerByDataTable.Document).Selection.SetElementIds(ids);
        }
    }
}
