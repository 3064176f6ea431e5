/*
 * View model of a movable menu offering two commands that act on frames in model groups. The
 * constructor builds the title from the component's display name and a localized caption, then
 * marks the menu live. Dispose marks it gone again. The menu's actions come from
 * CreateTaskActions, and each one runs a command's Execute with the argument it is given.
 */
using System;
using System.Collections.Generic;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// The floating menu of the frames in Revit model groups: the commands that act on a group's instances.
    /// </summary>
    internal class MirrorGroupViewModel : IMovableMenuViewMainVM, IDisposable
    {
        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// Static, so one flag serves every instance: it is true before any instance exists, false
        /// after each constructor, and true again after any Dispose.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        #endregion

        #region Constructor

        public void Dispose() => _disposed = true;

        public MirrorGroupViewModel()
        {
            Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Localization.GetString("cShowMirrorGroupMenu")}";
            _disposed = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reachable only through IMovableMenuViewMainVM; each call builds new actions, with labels
        /// and tooltips looked up at that moment.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions() => new TaskAction[]
        {
            new TaskAction(x => cCopyFrameFromGroupToGroups.Execute(x),
                Localization.GetString("cCopyFrameFromGroupToGroups"), "0",
                new CustomTooltip(Localization.GetString("cCopyFrameFromGroupToGroups"), Core.GetTooltip("cCopyFrameFromGroupToGroups")), "", ""),

            new TaskAction(x => cDeleteFramesInGroups.Execute(x),
                Localization.GetString("cDeleteFramesInGroups"), "0",
                new CustomTooltip(Localization.GetString("cDeleteFramesInGroups"), Core.GetTooltip("cDeleteFramesInGroups")), "", "")
        };

        #endregion
    }
}
