/*
 * Collects assembly create/update warnings in static shared state and shows them in the
 * AssemblyReport window. The expected order of calls is Init to start fresh, then InitCurrent to
 * set the assembly and main element that later Log calls copy into each item, then Log calls, then
 * one of the Show methods. Each Log overload builds its text from the item type's localized string
 * plus an optional sub-message and appends the item. Before displaying anything, the Show methods
 * remove duplicates and sort the list. All state is static, so items remain until Init runs, and
 * each Log swallows its own exceptions so a logging failure does not reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using GarveDex.Common.UI;
using GarveDex.Revit.Extentions.GravityPoint;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Resources.ML;
using GarveDex.Utilities.AppDomainUtils;
using WorkshopLog=GarveDex.WorkshopDrawings.Assembly.Log;




namespace GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    using SmartAssemblies = GarveDex.Revit.FramingExtensions4D.Resources.ML.SmartAssemblies;

    public  static class AssemblyErrorLoger
    {
        /// <summary>
        /// Init, PrepareForReport and ShowReportFraming replace this list with a new one rather
        /// than clearing it or sorting it in place. A reference taken earlier therefore keeps the
        /// old contents.
        /// </summary>
        public static List<WorkshopLog.AssemblyErrorLogItem> LogItems = new List<WorkshopLog.AssemblyErrorLogItem>();
        /// <summary>
        /// Init restores this default, and InitCurrentSDCName overwrites it with the latest name.
        /// </summary>
        public static string SDCName = "-Various-";
     
        /// <summary>
        /// Holds every name passed to InitCurrentSDCName in call order, with duplicates kept.
        /// </summary>
        public static List<string> SDCNames = new List<string>();
        
        /// <summary>
        /// This is the current context copied into each new log item. It stays set until the next
        /// InitCurrent, because Init does not reset it.
        /// </summary>
        public static Element MainElement;
        public static AssemblyInstance Assembly;
        public static void Init()
        {
            LogItems = new List<WorkshopLog.AssemblyErrorLogItem>();
            SDCName = "-Various-";
            SDCNames = new List<string>();
           
        }
        /// <summary>
        /// mainElement defaults to null, so a call with only an assembly clears any main element
        /// left over from the previous assembly.
        /// </summary>
        public static void InitCurrent(AssemblyInstance assembly, Element mainElement = null)
        {
            Assembly = assembly;
            MainElement = mainElement;
        }
        public static void InitCurrentSDCName(string sdcName)
        {
            SDCName = sdcName;
            SDCNames.Add(sdcName);

        }
        public static void ShowReportIfHasAnyItems()
        {
          
            // An empty list shows nothing. A list made only of
            // NoWallTypeFoundesignOptionMaterialsSplitter items is also suppressed, but a single
            // item of any other type shows all of them, those included.
            if (LogItems.Count > 0)
            {
                if (!LogItems.All(x => x.TypeOfLogItem == WorkshopLog.ReportItemType.NoWallTypeFoundesignOptionMaterialsSplitter))
                {
                    PrepareForReport();
                    ShowReportDialog();
                }
            
               
               
            }

           
        }

        /// <summary>
        /// The report window (its own method: its types are WPF's).
        /// </summary>
        private static void ShowReportDialog()
        {
                    // This is the same constructor call with the default empty header, so grouping
                    // stays on AssemblyName. The info group box is hidden only in this variant.
                    AssemblyReport report = new AssemblyReport { Title = Ac.Mui.Localization.GetString("captionAssemblyCreateUpdateReport", "Assembly Create/Update Report") };
                    report.groupboxInfo.Visibility = Visibility.Collapsed;
               
                    // Binds the window to ReportWindowSettings.xml, the same file the other report
                    // methods use, so whatever it stores is shared among them.
                    ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(report, "ReportWindowSettings.xml", true, true);
                    RevitOwnerWindowHandler.SetOwner(report);
                    report.ShowDialog();
        }
        public static void ShowReport()
        {


            PrepareForReport();
            AssemblyReport report = new AssemblyReport("") { Title = Ac.Mui.Localization.GetString("captionAssemblyCreateUpdateReport", "Assembly Create/Update Report") };
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(report, "ReportWindowSettings.xml", true, true);
            RevitOwnerWindowHandler.SetOwner(report);
            // In these configurations the window is bound a second time, to
            // AssemblyErrorLoger.xml, after the first binding.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(report, "AssemblyErrorLoger.xml", true, true);
            }
            report.ShowDialog();
        }
           /// <summary>
           /// Unlike ShowReport, this opens the window modeless with Show, so the method returns
           /// immediately while the report stays open.
           /// </summary>
           public static void ShowReportFraming()
        {


            PrepareForReport();
            var report =new AssemblyReport(""){Title = Ac.Mui.Localization.GetString("captionAssemblyCreateUpdateReport", "Assembly Create/Update Report")};
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(report, "ReportWindowSettings.xml", true, true);
            // Re-sorts by message, replacing the view-name order that PrepareForReport just
            // applied.
            LogItems = LogItems.OrderBy(x => x.Message).ToList();
            RevitOwnerWindowHandler.SetOwner(report);
            report.Show();
        }
        /// <summary>
        /// Distinct uses the log's own comparer and keeps the first item of each equal group.
        /// OrderBy is stable, so items with the same view name stay in the order they were logged.
        /// Exceptions are swallowed, and the list keeps whatever the last completed step assigned.
        /// </summary>
        private static void PrepareForReport()
        {
            try
            {
                LogItems = LogItems.Distinct(new WorkshopLog.AssemblyErrorLogItemComparer()).ToList();
                LogItems = LogItems.OrderBy(x => x.ViewName).ToList();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Logs the type's text alone. Because the sub-message is empty, GetMessage adds no line
        /// break.
        /// </summary>
        public static void Log(WorkshopLog.ReportItemType typeOfLogItem)
        {

            try
            {
                string message = GetMessage(typeOfLogItem, "");
                var errorLogItem = new WorkshopLog.AssemblyErrorLogItem(Assembly, MainElement, message, typeOfLogItem);
                LogItems.Add(errorLogItem);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Passes the Revit view itself to the item constructor instead of a view name.
        /// </summary>
        public static void Log(WorkshopLog.ReportItemType typeOfLogItem, View v, string subMessage)
        {

            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);
                var errorLogItem = new WorkshopLog.AssemblyErrorLogItem(Assembly, MainElement, message, v, typeOfLogItem);
                LogItems.Add(errorLogItem);
            }
            catch
            {
            }
        }
      
 public static void Log(WorkshopLog.ReportItemType typeOfLogItem,  string subMessage)
        {

            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);
                var errorLogItem = new WorkshopLog.AssemblyErrorLogItem(Assembly, MainElement, message, typeOfLogItem);
                LogItems.Add(errorLogItem);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Joins the type text and the sub-message with a newline only when both are non-blank. For
        /// example, "Text" and "detail" give "Text\ndetail", while "" and "detail" give "detail". A
        /// null sub-message appends nothing, because string concatenation treats null as empty.
        /// </summary>
        private static string GetMessage(WorkshopLog.ReportItemType typeOfLogItem, string subMessage)
        {
            var message = GetString(typeOfLogItem);
            if (!string.IsNullOrWhiteSpace(message) && !string.IsNullOrWhiteSpace(subMessage))
            {
                message += "\n";
            }
            message += subMessage;
            return message;
        }
        /// <summary>
        /// Only the configuration item's ViewName is stored. A null v throws inside the try, and
        /// the entry is dropped.
        /// </summary>
        public static void Log(WorkshopLog.ReportItemType typeOfLogItem, IViewConfigItem v, string subMessage)
        {

            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);
                var errorLogItem = new WorkshopLog.AssemblyErrorLogItem(Assembly, MainElement, message, v.ViewName, typeOfLogItem);
                LogItems.Add(errorLogItem);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Maps the listed types to localized strings, except the weight warning, which uses fixed
        /// English text. Any other type, or an exception during lookup, yields an empty string, so
        /// the message then consists of the sub-message alone.
        /// </summary>
        static string GetString(WorkshopLog.ReportItemType typeOfLogItem)
        {
            try
            {

                switch (typeOfLogItem)
                {
                    case WorkshopLog.ReportItemType.CanNotSetRotationTransformOfAssemblyWhenElementIsNull:
                        return SmartAssembliesML.GetString(SmartAssemblies.warnNoAssemblyRotationTransformSet);

                    case WorkshopLog.ReportItemType.AssemblyIsLockedAndCanNotBeCreatedAndViewUpdatedAndDependentViewsCreatedOrUpdated:
                        return SmartAssembliesML.GetString(SmartAssemblies.warnAssemblyViewCreationNotAllowed);
               
                    case WorkshopLog.ReportItemType.WeightCalculationWarning:
                        return "Calculate assembly weight warnings.";

            
               
                      case WorkshopLog.ReportItemType.MainElementIsWallAndHasNoMaterial:
                        return SmartAssembliesML.GetString(SmartAssemblies.warnMainElementHasNoMaterial);

                    case WorkshopLog.ReportItemType.MainElementHasMaterialWhichDoesntMatchAnyFaceMaterial:
                        return SmartAssembliesML.GetString(SmartAssemblies.warnMainElementMaterialDoesNotMatchAnyFaceMaterial);


                }

            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Wraps the single assembly tuple in a list so GravityPointManager can build its table.
        /// The message is the localized failure prefix followed by columns 0 and 3 of the first
        /// row. An empty table throws at Rows[0], and nothing is logged.
        /// </summary>
        public static void Log(WorkshopLog.ReportItemType reportItemType, Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> materialsWarningsForWeight)
        {
            try
            {
                var dataTableForWeightError = GravityPointManager.CreateDataTableAssmblies(new List<Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>>>() { materialsWarningsForWeight }, "Warning Message");
                string message = SmartAssembliesML.GetString(SmartAssemblies.warnCalculateAssemblyWeightFailed) + dataTableForWeightError.Rows[0][0].ToString() + " " + dataTableForWeightError.Rows[0][3].ToString();
                var errorLogItem = new WorkshopLog.AssemblyErrorLogItem(Assembly, MainElement, message, reportItemType);
                LogItems.Add(errorLogItem);
            }
            catch
            {
            }
        }
    }

}
