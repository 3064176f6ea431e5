/*
 * Builds the title and action list of a floating menu for configuring, adding, modifying, updating
 * and deleting frame details. The constructor and Dispose toggle a static flag shared by all
 * instances. CreateTaskActions lazily yields five freshly created actions on every enumeration.
 */
using GarveDex.Common.Providers;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FloorPlus
{
    class AddModifyDetailsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        public string Title { get; set; }
        public static bool Disposed => _disposed;
        /// <summary>
        /// Shared by every instance and true until the first construction. Dispose on any instance
        /// sets it back to true.
        /// </summary>
        private static bool _disposed = true;

        public void Dispose()
        {
            _disposed = true;
        }

        public AddModifyDetailsViewModel()
        {
            // Joins the component display name and the localized menu name with ". " between them.
            Title = $"{Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName()}. {Ac.Mui.Localization.GetString("cShowDetailsFloatingMenu")}";
            _disposed = false;
        }

        /// <summary>
        /// Always five items, with no tool-type branching. The first action passes "0" as its third
        /// argument and the remaining four pass "1".
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            yield return new TaskAction(x => cDetailConfiguration.Execute(x), Ac.Mui.Localization.GetString("cDetailConfiguration"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cDetailConfiguration"), Core.GetTooltip("cDetailConfiguration")));
            yield return new TaskAction(x => cAddDetailsWithConfiguration.Execute(x), Ac.Mui.Localization.GetString("cAddDetailsWithConfiguration"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cAddDetailsWithConfiguration"), Core.GetTooltip("cAddDetailsWithConfiguration")));
            yield return new TaskAction(x => cModifyDetails.Execute(x), Ac.Mui.Localization.GetString("cModifyDetails"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cModifyDetails"), Core.GetTooltip("cModifyDetails")));
            yield return new TaskAction(x => cUpdateDetails.Execute(x), Ac.Mui.Localization.GetString("cUpdateDetails"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cUpdateDetails"), Core.GetTooltip("cUpdateDetails")));
            yield return new TaskAction(x => cDeleteFrameDetails.Execute(x), Ac.Mui.Localization.GetString("cDeleteFrameDetails"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteFrameDetails"), Core.GetTooltip("cDeleteFrameDetails")));
        }
    }
}
