/*
 * Supplies the floating menu for additional frame elements: its title, its list of actions, and
 * whether the copy-and-add action is enabled. All actions are static readonly fields built once
 * when the type initializes, so every instance yields the same objects. Each instance subscribes a
 * static handler to the application's ViewActivated and Idling events, and Dispose must remove
 * both subscriptions. On each of those events the handler enables copy-and-add only when the
 * active view is orthographic. CreateTaskActions filters the shared actions by whether the
 * concrete or Rockwool tool is active.
 */
using GarveDex.Common.Providers;
using GarveDex.ElementUtils;
using GarveDex.Revit.FloorPlus.Menu;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FloorPlus
{
    class AddModifyElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Kept only so that Dispose can unsubscribe from the same application object the
        /// constructor subscribed to.
        /// </summary>
        private UIApplication _uiApp;
        public string Title { get; set; }
        public static bool Disposed => _disposed;
        /// <summary>
        /// Static, so it is shared across instances and starts true before the first construction.
        /// </summary>
        private static bool _disposed = true;
        /// <summary>
        /// Static initializers run in textual order, so this must stay above every task field that
        /// interpolates it. If it were moved below them, those icon paths would be built while it
        /// is still null and lose the folder prefix. CreateMenu.IsSteel is read only once, at type
        /// load, so later changes do not switch the icon set.
        /// </summary>
        private static string _imagesFolder = $@"pack://application:,,,/GarveDex.Revit.FloorPlus;component/Resources/AddModifyElementsIcons{(CreateMenu.IsSteel ? "Metal" : "")}/";

        /// <summary>
        /// Removes one subscription from each event. An instance constructed twice subscribes
        /// twice, so each construction needs a matching Dispose to stop the handler firing.
        /// </summary>
        public void Dispose()
        {
            _uiApp.ViewActivated -= CanExecuteCopyAndAddElementToFrameTask;
            _uiApp.Idling -= CanExecuteCopyAndAddElementToFrameTask;
            _disposed = true;
        }

        public AddModifyElementsViewModel(UIApplication uiApp)
        {
            _uiApp = uiApp;
            // Unlike the other menus this title has no component-name prefix. Any CRLF in the
            // localized string is stripped so the title stays on one line.
            Title = Ac.Mui.Localization.GetString("cShowAdditionalElementsFloatingMenu").Replace("\r\n", "");
            _disposed = false;
            // Subscribing to both ViewActivated and Idling refreshes the enabled state right after
            // a view switch and again on every idle pass.
            _uiApp.ViewActivated += CanExecuteCopyAndAddElementToFrameTask;
            _uiApp.Idling += CanExecuteCopyAndAddElementToFrameTask;
        }

        /// <summary>
        /// Static because it writes to a static task. Every open menu therefore shares one
        /// CanExecute value for copy-and-add.
        /// </summary>
        private static void CanExecuteCopyAndAddElementToFrameTask(object sender, EventArgs e)
        {
            // When the sender is not a UIApplication or no document is active, CanExecute keeps
            // its previous value rather than being reset.
            if (sender is UIApplication uiApp && uiApp.ActiveUIDocument != null)
            {
                var view = uiApp.ActiveUIDocument.ActiveView;
                var canExecute = ViewUtils.IsOrthographic(view);
                CopyAndAddToFrameTask.CanExecute = canExecute;
            }
        }

        /// <summary>
        /// The task fields capture their localized labels, tooltips and icon paths at type
        /// initialization. A language change after that is not reflected in them. The string after
        /// the tooltip is a path inside this assembly's Resources folder, and "16" matches the
        /// 16x16 size in the file names.
        /// </summary>
        private static readonly TaskAction AddAdditionalElementTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddAditionalElement.Execute(x), Ac.Mui.Localization.GetString("cAddAditionalElement"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddAditionalElement"), Ac.Mui.Localization.GetString("cAddAditionalElementTooltip")), $"{_imagesFolder}1.Add Additional Bridging-Nogging-Blocking16x16.png", "16");
        private static readonly TaskAction AddAdditionalVerticalBlockTask = new TaskAction(x => Revit.FloorPlus.Commands.AddAdditional.cAddVerticalBlock.Execute(x), Ac.Mui.Localization.GetString("cAddVerticalBlock"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddVerticalBlock"), Ac.Mui.Localization.GetString("cAddVerticalBlockTooltip")), $"{_imagesFolder}3.Add Vertical Block16x16.png", "16");
        private static readonly TaskAction AddAdditionalSupportStudTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddAditionalSupportStud.Execute(x), Ac.Mui.Localization.GetString("cAddAditionalSupportStud"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddAditionalSupportStud"), Ac.Mui.Localization.GetString("cAddAditionalSupportStudTooltip")), $"{_imagesFolder}4.Add Additional Support Joist16x16.png", "16");
        private static readonly TaskAction ShowBraceElementsMenuTask = new TaskAction(x => Revit.FloorPlus.Commands.cShowBraceElementsFloatingMenu.Execute(x), Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenu"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenu"), Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenuTooltip")), $"{_imagesFolder}5.Add-Modify Bracing16x16.png", "16");
        private static readonly TaskAction AddCopiedElementToFrameTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddCopiedElementToFrame.Execute(x), Ac.Mui.Localization.GetString("cAddCopiedElementToFrame"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddCopiedElementToFrame"), Ac.Mui.Localization.GetString("cAddCopiedElementToFrameTooltip")), $"{_imagesFolder}6.Add Copied Elements16x16.png", "16");
        /// <summary>
        /// This is the only task whose CanExecute is changed in this class, through the idle and
        /// view-activated handler above.
        /// </summary>
        private static readonly TaskAction CopyAndAddToFrameTask = new TaskAction(x => Revit.FloorPlus.Commands.cCopyAndAddToFrame.Execute(x), Ac.Mui.Localization.GetString("cCopyAndAddElementToFrame"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cCopyAndAddElementToFrame"), Ac.Mui.Localization.GetString("cCopyAndAddElementToFrameTooltip")), $"{_imagesFolder}18. Copy Elements to Frame16x16.png", "16");
        private static readonly TaskAction AddExternalFreeFrameElementTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddExternalFreeFrameElement.Execute(x), Ac.Mui.Localization.GetString("cAddExternalFreeFrameElement"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddExternalFreeFrameElement"), Ac.Mui.Localization.GetString("cAddExternalFreeFrameElementTooltip")), $"{_imagesFolder}7.Add External Element to Frame16x16.png", "16");
        private static readonly TaskAction AddExternalElementsAssHorAdditionalTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddExternalElementsAssHorAdditional.Execute(x), Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditional"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditional"), Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditionalTooltip")), $"{_imagesFolder}8.Add External Elements as Bridge-Brace and Split Joists16x16.png", "16");
        /// <summary>
        /// The third argument starts at "0" for the add actions, is "1" for the modify and remove
        /// actions, and rises to "2" and then "3" for the detail actions.
        /// </summary>
        private static readonly TaskAction ShowDetailsMenuTask = new TaskAction(x => Revit.FloorPlus.Commands.cShowDetailsFloatingMenu.Execute(x), Ac.Mui.Localization.GetString("cShowDetailsFloatingMenu"), "2", new CustomTooltip(Ac.Mui.Localization.GetString("cShowDetailsFloatingMenu"), Ac.Mui.Localization.GetString("cShowDetailsFloatingMenuTooltip")), $"{_imagesFolder}13.Add-Modify Details16x16.png", "16");
        private static readonly TaskAction DetailConfigurationTask = new TaskAction(x => Revit.FloorPlus.Commands.cDetailConfiguration.Execute(x), Ac.Mui.Localization.GetString("cDetailConfiguration"), "2", new CustomTooltip(Ac.Mui.Localization.GetString("cDetailConfiguration"), Ac.Mui.Localization.GetString("cDetailConfigurationTooltip")), $"{_imagesFolder}14.Details Configuration16x16.png", "16");
        private static readonly TaskAction AddDetailsOnVerticalFaceTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddDetailsOnVerticalFace.Execute(x), Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFace"), "3", new CustomTooltip(Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFace"), Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFaceTooltip")), $"{_imagesFolder}15.Add Additional Details16x16.png", "16");
        /// <summary>
        /// Reuses the same icon file as AddExternalFreeFrameElementTask.
        /// </summary>
        private static readonly TaskAction AddExternalDetailsTask = new TaskAction(x => Revit.FloorPlus.Commands.Details.cAddExternalDetails.Execute(x), Ac.Mui.Localization.GetString("cAddExternalDetails"), "3", new CustomTooltip(Ac.Mui.Localization.GetString("cAddExternalDetails"), Ac.Mui.Localization.GetString("cAddExternalDetailsTooltip")), $"{_imagesFolder}7.Add External Element to Frame16x16.png", "16");
        private static readonly TaskAction DeleteDetailsOnVerticalFaceTask = new TaskAction(x => Revit.FloorPlus.Commands.cDeleteDetailsOnVerticalFace.Execute(x), Ac.Mui.Localization.GetString("cDeleteDetailsOnVerticalFace"), "3", new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteDetailsOnVerticalFace"), Ac.Mui.Localization.GetString("cDeleteDetailsOnVerticalFaceTooltip")), $"{_imagesFolder}16.Delete Additional Details16x16.png", "16");

        /// <summary>
        /// When the concrete tool is active, only four actions are yielded: add vertical element,
        /// change, delete and remove external. Otherwise there are 17 actions, or 14 when the
        /// Rockwool tool is also active, because the three vertical-face and external detail
        /// actions are dropped. The yield order sets the menu order, so the concrete checks are
        /// repeated around the always-present actions rather than grouped.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            if (!CreateMenu.IsConcrete)
            {
                yield return AddAdditionalElementTask;
            }
            yield return AddAdditionalVerticalElementTask;
            if (!CreateMenu.IsConcrete)
            {
                yield return AddAdditionalVerticalBlockTask;
                yield return AddAdditionalSupportStudTask;
                yield return ShowBraceElementsMenuTask;
                yield return AddCopiedElementToFrameTask;
                yield return CopyAndAddToFrameTask;
                yield return AddExternalFreeFrameElementTask;
                yield return AddExternalElementsAssHorAdditionalTask;
            }
            yield return ChangeAdditionalElementsTask;
            yield return DeleteDetailsTask;
            yield return RemoveExternalFreeFrameElementTask;
            if (!CreateMenu.IsConcrete)
            {
                yield return ShowDetailsMenuTask;
                yield return DetailConfigurationTask;
            }

            // The Rockwool check is here only, so on the Rockwool tool the details menu and detail
            // configuration actions are still yielded.
            if (!Revit.FramingExtensions4D.GLOBAL_STATE.IsRockwoolTool && !CreateMenu.IsConcrete)
            {
                yield return AddDetailsOnVerticalFaceTask;
                yield return AddExternalDetailsTask;
                yield return DeleteDetailsOnVerticalFaceTask;
            }
        }

        /// <summary>
        /// Declared after CreateTaskActions but still below _imagesFolder, so its icon path already
        /// has the folder prefix when this initializer runs.
        /// </summary>
        private static readonly TaskAction AddAdditionalVerticalElementTask = new TaskAction(x => Revit.FloorPlus.Commands.cAddVerAditionalElement.Execute(x), Ac.Mui.Localization.GetString("cAddVerAditionalElement"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddVerAditionalElement"), Ac.Mui.Localization.GetString("cAddVerAditionalElementTooltip")), $"{_imagesFolder}2.Add Additional Joist16x16.png", "16");
        private static readonly TaskAction ChangeAdditionalElementsTask = new TaskAction(x => Revit.FloorPlus.Commands.cChageAdditionalElements.Execute(x), Ac.Mui.Localization.GetString("cChageAdditionalElements"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cChageAdditionalElements"), Ac.Mui.Localization.GetString("cChageAdditionalElementsTooltip")), $"{_imagesFolder}10.Modify Additional Element16x16.png", "16");
        /// <summary>
        /// The label key says "details", but the command it runs deletes additional elements,
        /// braces or copied elements.
        /// </summary>
        private static readonly TaskAction DeleteDetailsTask = new TaskAction(x => Revit.FloorPlus.Commands.cDeleteAdditionalElementsOrBraceOrCopiedElements.Execute(x), Ac.Mui.Localization.GetString("cDeleteDetails"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteDetails"), Ac.Mui.Localization.GetString("cDeleteDetailsTooltip")), $"{_imagesFolder}11.Delete AdditionalElements16x16.png", "16");
        private static readonly TaskAction RemoveExternalFreeFrameElementTask = new TaskAction(x => Revit.FloorPlus.Commands.cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional.Execute(x), Ac.Mui.Localization.GetString("cRemoveExternalFreeFrameElement"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cRemoveExternalFreeFrameElement"), Ac.Mui.Localization.GetString("cRemoveExternalFreeFrameElementTooltip")), $"{_imagesFolder}12.Remove External Element from Frame16x16.png", "16");
    }
}
