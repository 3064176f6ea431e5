/*
 * Supplies the selection floating menu: one task action for each key in Actions, and each action
 * runs Core with its key. The key is used three ways: as the localization key for the item's name
 * and for the transaction name, as the tooltip key, and as the action that Core performs. A static
 * flag records whether a menu is open; the constructor clears it and Dispose sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// The floating menu of the selections of frame elements; each item runs its selection through Core.
    /// </summary>
    internal class SelectElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// Starts true, so Disposed reads true before any menu is built. It is shared by all
        /// instances, so the latest constructor or Dispose call decides its value.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        /// <summary>The actions of the menu's items, which Core runs: a frame element's selections.</summary>
        private static readonly string[] Actions =
        {
            "cSelectElementsInFrame", "cSelectSameElementTypeElementInFrame", "cSelectElementsInAllFrames",
            "cSelectElementsInFramesByLevel", "cSelectAll", "cSelectAllElementsInAllFrames"
        };

        #endregion

        #region Constructor

        public void Dispose() => _disposed = true;

        public SelectElementsViewModel()
        {
            Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Localization.GetString("cShowSelectElementsFloatingMenu")}";
            _disposed = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The sequence is lazy: enumerating it twice builds new TaskAction objects. Nothing runs
        /// until an action is invoked, and each action captures its own key, so six actions come
        /// out in the order of Actions.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions() => Actions.Select(action =>
            new TaskAction(x => Select(x, action),
                Localization.GetString(action), "0",
                new CustomTooltip(Localization.GetString(action), Core.GetTooltip(action)), "", ""));

        /// <summary>
        /// A new Core is made for each call, so no state carries over from one selection to the
        /// next. The result is read once Start returns.
        /// </summary>
        private static Result Select(UIApplication uiApp, string action)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = action,
                TransactionName = Localization.GetString(action)
            };
            core.Start();
            return core.Result;
        }

        #endregion
    }
}
