/*
 * Runs an action supplied by the caller for the modify-frame-end window. OK and Apply both save
 * the window's results first, then invoke the action through the modeless framing executor and
 * report any exception in a message box. Apply also hides the window while the action runs and
 * shows it again afterwards.
 */
using System;
using System.Windows;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ModifyFrameEndApplyManager : ApplyConfigurationManager
    {
        /// <summary>
        /// The work to run; when it is null, both buttons only save the results.
        /// </summary>
        private readonly Action _onOkAction;


        public ModifyFrameEndApplyManager(MainWindow window, UIApplication uiApp, Action onOkAction) : base(window,
            uiApp)
        {
            _onOkAction = onOkAction;
            window.buttonOk.Click += ButtonOkOnClick;
        }

        /// <summary>
        /// Results are saved before the executor call, so they are kept even when no executor is
        /// found; the window is neither hidden nor reshown.
        /// </summary>
        private void ButtonOkOnClick(object sender, RoutedEventArgs e)
        {
            (_window as MainWindow)?.OnOKSaveResults();
            TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor")?.Invoke(() =>
            {
                try
                {
                    _onOkAction?.Invoke();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            });
        }
        
        protected override void OnApply()
        {
            try
            {   
                (_window as MainWindow)?.OnOKSaveResults();
                _window?.Hide();
                
                
                try
                {
                    var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                    // With no executor the action never runs, and the window is shown again right
                    // away.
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
                            MessageBox.Show(ex.Message);
                        }
                       
                        // An exception from the action is caught above, so the window also comes
                        // back after a failure.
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
