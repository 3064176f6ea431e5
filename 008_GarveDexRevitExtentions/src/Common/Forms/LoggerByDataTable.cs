/*
 * Collects rows of a message and an element id in one static table and shows them in a modal,
 * read-only grid whose selection handler turns selected rows back into element ids. Init must run
 * before WriteLine, because the table starts null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// Collects messages about elements and shows them in a grid; selecting a row can select its element.
    /// </summary>
    public static class LoggerByDataTable
    {
        public const string ElementIdColumn = "ElementId";

        private static DataTable _table;

        /// <summary>
        /// The document of the elements logged.
        /// </summary>
        public static Document Document;

        /// <summary>
        /// Called with the form before it shows.
        /// </summary>
        public static Action<Form> BeforeShow;

        public static void Init(bool clear)
        {
            // Init(false) keeps an existing table and its rows; Init(true) replaces it with an
            // empty one.
            if (_table != null && !clear)
                return;
            _table = new DataTable();
            _table.Columns.Add("Message");
            // The column is typed long, so the selection handler can cast each cell value to long.
            _table.Columns.Add(ElementIdColumn, typeof(long));
        }

        public static void WriteLine(string message, Element element)
        {
            // Each call overwrites Document, so it holds the document of the last element logged.
            Document = element.Document;
            _table.Rows.Add(message, element.Id.IntOrLong());
        }

        public static bool HasEntries()
        {
            return _table != null && _table.Rows.Count > 0;
        }

        public static void ShowLoggerWithElementSelection(string title, EventHandler selectionChanged)
        {
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = _table, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            grid.SelectionChanged += selectionChanged;
            var form = new Form { Text = title, Width = 500, Height = 300 };
            form.Controls.Add(grid);
            // Lets a caller set up the form, such as its owner or size, before it is shown
            // modally.
            BeforeShow?.Invoke(form);
            form.ShowDialog();
        }

        public static void Dispose()
        {
            _table?.Dispose();
            _table = null;
            BeforeShow = null;
        }
    }
}
