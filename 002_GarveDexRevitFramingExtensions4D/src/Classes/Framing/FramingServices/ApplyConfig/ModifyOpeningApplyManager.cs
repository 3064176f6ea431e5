/*
 * Shows the modify-opening window without blocking and runs an action supplied by the caller from
 * its OK and Apply buttons. Show marks the modeless command as active until the window starts
 * closing, adds the Apply button through the base class and wires OK. Both buttons run the action
 * on the modeless framing executor and show any error in a task dialog.
 */
using System;
using System.Windows;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ModifyOpeningApplyManager : OpeningApplyConfigurationManagerBase
    {
        private readonly Action _onOkAction;

        public ModifyOpeningApplyManager(MainWindow window, UIDocument uiDoc,
            OpeningOpeningJoinType openingToOpeningJoinType, WallOpeningType openingType,
            Action onOkAction) : base(window, uiDoc, openingToOpeningJoinType, openingType)
        {
            _onOkAction = onOkAction;
        }

        /// <summary>
        /// Each call subscribes OK and Closing again, so calling Show twice on the same window runs
        /// the action twice per OK click.
        /// </summary>
        public bool? Show()
        {
            ModlessCommandState.Active = true;
            InjectApplyButton();
            _window.buttonOk.Click += ButtonOkOnClick;
            _window.Closing += (sender, args) => { ModlessCommandState.Active = false; };
            return _runModeManager.ShowOpening(_window);
        }
        
        /// <summary>
        /// Unlike Apply, OK neither hides nor reshows the window; when there is no executor, the
        /// action does not run.
        /// </summary>
        private void ButtonOkOnClick(object sender, RoutedEventArgs e)
        {
            TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor")?.Invoke(() =>
            {
                try
                {
                    _onOkAction?.Invoke();
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Error", ex.Message);
                }
            });
        }

        /// <summary>
        /// Apply hides the window while the action runs; without an executor the window is shown
        /// again at once and nothing runs.
        /// </summary>
        protected override void OnApply()
        {
            try
            {
                _window?.Hide();
                try
                {
                    var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                    if (executor == null)
                    {
                        _window?.Show();
                    }
                    executor?.Invoke(() =>
                    {
                        try
                        {
                            _onOkAction?.Invoke();
                        }
                        catch (Exception ex)
                        {
                            TaskDialog.Show("Error", ex.Message);
                        }

                        // Also reached after a caught action error, so the window reappears in
                        // both cases.
                        _window.Show();
                    });
                }
                catch
                {
                    _window?.Show();
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
