using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// The types that configurations name and the project lacks, one line each (logged while a configuration's types
    /// are checked, by the configuration's uid), and the report window of one configuration's lines: framing and
    /// details configurations share one window, opening configurations have their own.
    /// </summary>
    public static class FramingMissingTypesErrorLoger
    {
        public static List<AssemblyErrorLogItemFraming> LogItems = new List<AssemblyErrorLogItemFraming>();

        /// <summary>The report windows open (a class of their own: their types are WPF's, the log's are not).</summary>
        private static class OpenForms
        {
            public static FramingMissingTypesReport Framing;
            public static FramingMissingTypesReport OpeningConfigurations;
        }

        /// <summary>
        /// Logs (in place of the configuration's earlier lines) each type named that the document lacks; returns them.
        /// </summary>
        public static List<CommonTypeInfoBase> LogMissingTypes(string configurationUid, Document doc, IEnumerable<CommonTypeInfoBase> types)
        {
            var missing = types.Where(x => !string.IsNullOrEmpty(x?.TypeName) && x.GetDefaultSymbol(doc, x.Width) == null).ToList();
            LogItems.RemoveAll(x => x != null && x.FramingUid == configurationUid);
            LogItems.AddRange(missing.Select(x =>
                new AssemblyErrorLogItemFraming { FramingUid = configurationUid, TypeInfo = x, Message = x.TypeFamilyName + ": " + x.TypeName }));
            return missing;
        }

        /// <summary>A report of the lines logged now, for the configuration named, in place of the one open.</summary>
        public static FramingMissingTypesReport GetForm(string configurationName, Window owner, bool detailsConfiguration = false)
        {
            CloseForm();
            return OpenForms.Framing = new FramingMissingTypesReport(configurationName, LogItems);
        }

        public static FramingMissingTypesReport GetFormOpeningConfigurations(string configurationName, Window owner)
        {
            CloseFormOpeningConfigurations();
            return OpenForms.OpeningConfigurations = new FramingMissingTypesReport(configurationName, LogItems);
        }

        /// <summary>Shows the report over the window; its Refresh button checks the configuration's types again.</summary>
        public static void ShowReportFraming(Window owner, string configurationName, Action refresh, FramingMissingTypesReport form)
        {
            form.Owner = owner;
            form.buttonRefresh.Click += (sender, args) => refresh();
            form.Show();
        }

        public static void CloseForm()
        {
            OpenForms.Framing?.Close();
            OpenForms.Framing = null;
        }

        public static void CloseFormOpeningConfigurations()
        {
            OpenForms.OpeningConfigurations?.Close();
            OpenForms.OpeningConfigurations = null;
        }
    }
}
