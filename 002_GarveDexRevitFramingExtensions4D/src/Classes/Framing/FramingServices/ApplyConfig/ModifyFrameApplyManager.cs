/*
 * Reapplies framing to a fixed list of frames from the modify-frame window, through either OK or
 * Apply. When more than one frame is given, the first frame's settings are turned into a
 * configuration and set on every frame as its defaults before each one is updated; a single frame
 * is simply updated. Both buttons run the work through the modeless framing executor, with a
 * progress bar counting the frames.
 */
using System.Collections.Generic;
using System.Windows;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using System;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ModifyFrameApplyManager : ApplyConfigurationManager
    {
        /// <summary>
        /// RunUpdate reads this list from index 0, so both entry points return early when it is
        /// empty.
        /// </summary>
        private readonly List<TotalFrame> _framesToUpdate;

        public ModifyFrameApplyManager(MainWindow window, UIApplication uiApp, List<TotalFrame> framesToUpdate) : base(
            window, uiApp)
        {
            _framesToUpdate = framesToUpdate;
            // OK gets its own handler, which runs the update without hiding or reshowing the
            // window.
            window.buttonOk.Click += ButtonOkOnClick;
        }

        private void ButtonOkOnClick(object sender, RoutedEventArgs e)
        {
            TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor")?.Invoke(() =>
            {
                try
                {
                    if (_framesToUpdate.Count == 0)
                    {
                        return;
                    }

                    RunUpdate();
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Error", ex.Message);
                }
            });
        }

        protected override void OnApply()
        {
            try
            {
                // Returns before the window is hidden, so an empty list leaves the window as it
                // is.
                if (_framesToUpdate.Count == 0)
                {
                    return;
                }

                (_window as MainWindow)?.WPF?.UpdateTotalFrameModel(_uiApp.ActiveUIDocument.Document);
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
                            RunUpdate();
                        }
                        catch (Exception ex)
                        {
                            TaskDialog.Show("Error", ex.Message);
                        }
                        finally
                        {
                            // The window is shown again after the update, whether it succeeded or
                            // showed an error dialog.
                            _window.Show();
                        }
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

        private void RunUpdate()
        {
            // The first frame is the source of the settings: with three frames it is converted
            // once, the settings then go to frames 1, 2 and 3 alike, itself included, and the
            // status reads 1/3, 2/3 and 3/3.
            TotalFrame existingFrame = _framesToUpdate[0];
            FrameConfigurationInfo frameConfigurationInfo = null;
            if (_framesToUpdate.Count > 1)
            {
                frameConfigurationInfo = TotalWallFrameToDefaultFrameInfoUtils.ConvertToXml(existingFrame);
            }

            int counter = 1;
            var total = _framesToUpdate.Count;

            FramingUpdater.StartProgress(true, "", true);
            try
            {
                foreach (TotalFrame frameToModify in _framesToUpdate)
                {
                    // update progress bar
                    Progress.SetStatus($"{counter++}/{total}");

                    if (frameConfigurationInfo != null)
                    {
                        FrameDefaultUtilities.SetDefaultSettingsToFrame(_uiDoc.Document, frameToModify,
                            frameToModify.FramingHost.ParentHost, frameConfigurationInfo, false, true);
                    }

                    // A new updater is built for each frame and flagged IsApplyManagerUpdater
                    // before its update.
                    var fu = new FramingUpdater(frameToModify.FramingHost, frameToModify)
                    {
                        IsApplyManagerUpdater = true
                    };
                    fu.UpdateFrame(frameToModify, false);
                    
                    if (frameConfigurationInfo != null)
                    {
                        // The document is regenerated after each frame only in the multi-frame
                        // case, where defaults were just written to it.
                        DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);
                    }
                }
            }
            finally
            {
                // The progress bar is hidden even if an update throws; the exception then reaches
                // the caller's error dialog.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
        }
    }
}
