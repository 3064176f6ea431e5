/*
 * Supplies the floating menu of split commands for top/bottom plates, noggings and studs. A menu
 * host working through IMovableMenuViewMainVM reads Title and calls CreateTaskActions. Each entry
 * binds one command's Execute to a localized label and a tooltip whose body comes from
 * Core.GetTooltip under the same key. The static disposed flag is cleared on construction and set
 * by Dispose, and it is shared across all instances.
 */
using System;
using System.Collections.Generic;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus
{
    internal class SplitElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// True until the first constructor runs. Since it is static, a later Dispose on any
        /// instance sets it true for every instance.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        #endregion

        #region Constructor

        /// <summary>
        /// Only sets the shared flag; no other resources are held or released here.
        /// </summary>
        public void Dispose() => _disposed = true;

        public SplitElementsViewModel()
        {
            // The title has the form "<component display name>. <localized Split Elements
            // caption>", the same shape as the Align menu title.
            Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Localization.GetString("cShowSplitElementsFloatingMenu")}";
            _disposed = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each call returns a new array of eleven entries in a fixed order. The lambdas call
        /// Execute only when an entry is chosen. Empty image path and size arguments mean no entry
        /// has an icon. The third argument runs from "0" to "4", and entries sharing a value are
        /// listed together.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions() => new TaskAction[]
        {
            new TaskAction(x => cAutoSplitTopBottomPlates.Execute(x),
                Localization.GetString("cAutoSplitTopBottomPlates"), "0",
                new CustomTooltip(Localization.GetString("cAutoSplitTopBottomPlates"), Core.GetTooltip("cAutoSplitTopBottomPlates")), "", ""),

            new TaskAction(x => cAutoSplitAllFramesTopBottomPlates.Execute(x),
                Localization.GetString("cAutoSplitAllFramesTopBottomPlates"), "0",
                new CustomTooltip(Localization.GetString("cAutoSplitAllFramesTopBottomPlates"), Core.GetTooltip("cAutoSplitAllFramesTopBottomPlates")), "", ""),

            new TaskAction(x => cAutoSplitNoggings.Execute(x),
                Localization.GetString("cAutoSplitNoggings"), "1",
                new CustomTooltip(Localization.GetString("cAutoSplitNoggings"), Core.GetTooltip("cAutoSplitNoggings")), "", ""),

            new TaskAction(x => cAutoSplitAllFramesNoggings.Execute(x),
                Localization.GetString("cAutoSplitAllFramesNoggings"), "1",
                new CustomTooltip(Localization.GetString("cAutoSplitAllFramesNoggings"), Core.GetTooltip("cAutoSplitAllFramesNoggings")), "", ""),

            new TaskAction(x => cSplitTopBottomPlate.Execute(x),
                Localization.GetString("cSplitTopBottomPlate"), "2",
                new CustomTooltip(Localization.GetString("cSplitTopBottomPlate"), Core.GetTooltip("cSplitTopBottomPlate")), "", ""),

            new TaskAction(x => cSplitNogging.Execute(x),
                Localization.GetString("cSplitNogging"), "2",
                new CustomTooltip(Localization.GetString("cSplitNogging"), Core.GetTooltip("cSplitNogging")), "", ""),

            new TaskAction(x => cDeleteTopBottomPlateSplits.Execute(x),
                Localization.GetString("cDeleteTopBottomPlateSplits"), "2",
                new CustomTooltip(Localization.GetString("cDeleteTopBottomPlateSplits"), Core.GetTooltip("cDeleteTopBottomPlateSplits")), "", ""),

            new TaskAction(x => cAutoSplitStud.Execute(x),
                Localization.GetString("cAutoSplitStud"), "3",
                new CustomTooltip(Localization.GetString("cAutoSplitStud"), Core.GetTooltip("cAutoSplitStud")), "", ""),

            new TaskAction(x => cAutoSplitAllFramesStuds.Execute(x),
                Localization.GetString("cAutoSplitAllFramesStuds"), "3",
                new CustomTooltip(Localization.GetString("cAutoSplitAllFramesStuds"), Core.GetTooltip("cAutoSplitAllFramesStuds")), "", ""),

            new TaskAction(x => cPromtToSplitStud.Execute(x),
                Localization.GetString("cPromtToSplitStud"), "4",
                new CustomTooltip(Localization.GetString("cPromtToSplitStud"), Core.GetTooltip("cPromtToSplitStud")), "", ""),

            new TaskAction(x => cPromptToDeleteStudSplit.Execute(x),
                Localization.GetString("cPromptToDeleteStudSplit"), "4",
                new CustomTooltip(Localization.GetString("cPromptToDeleteStudSplit"), Core.GetTooltip("cPromptToDeleteStudSplit")), "", ""),
        };

        #endregion
    }
}
