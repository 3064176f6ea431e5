/*
 * Applies the framing configuration chosen in the main window to a wall. OnApply reads the current
 * configuration, hides the window and, through the modeless framing executor, frames the selected
 * or prompted host inside a global transaction before showing the window again. OnFirstTimeShowing
 * publishes the instance through StaticInstance, and GetFramingConfig hands the window's current
 * configuration to other managers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.Common.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.ProgressBar;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ApplyConfigurationManager : ApplyTreeConfigurationManagerBase
    {
        /// <summary>
        /// Holds the last instance whose OnFirstTimeShowing ran; it stays null until one has.
        /// </summary>
        public static ApplyConfigurationManager StaticInstance;

        public ApplyConfigurationManager(MainWindow window, Autodesk.Revit.UI.UIApplication uiApp) : base(window,
            uiApp, "F5EEEFE7-16D4-4503-AC98-C48C9B349EC2")
        {
        }

        /// <summary>
        /// A null configuration ends the method with nothing changed; any exception outside the
        /// executor work is swallowed by the outer catch.
        /// </summary>
        protected override void OnApply()
        {
            
            FrameConfigurationInfo config = null;

            try
            {

                config = GetFramingConfig();

                if (config != null)
                {
                    (_window as MainWindow)?.WPF?.UpdateTotalFrameModel(_uiApp.ActiveUIDocument.Document);
                    _window?.Hide();
                    try
                    {
                        // in order to see UI changes
                        var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                        // Without an executor no framing runs, so the hidden window is shown at
                        // once.
                        if (executor == null)
                        {
                            _window?.Show();
                        }
                        executor?.Invoke(() =>
                        {
                            GlobalTransaction.StartTransaction();
                            try
                            {
                                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                                // Only the first selected host is framed; with none, the
                                // transaction is opened and committed with no framing in it.
                                FramingHost wall =
                                    FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(
                                        _uiApp.ActiveUIDocument,
                                        null).FirstOrDefault();
                                if (wall != null)
                                {
                                    var typeInfo = HostObjectUtilities.GetHostObjectType(wall.ParentHost);
                                    var hostObjAttributesAndLayerInfo =
                                        (_window as MainWindow)?.FrameHostTypesConfig.FindInConfig(typeInfo);
                                    // Layers are framed by their layer type with source Frame; the
                                    // host type's attributes and layer info come from the window's
                                    // host type configuration and are null when the window is not
                                    // a MainWindow.
                                    FilteredFramingService fram = new FilteredFramingService(_uiApp.ActiveUIDocument,
                                        config,
                                        ConfigurationPickMode.ByFrameLayerType, null, ApplyFramingConfigurationSource.Frame);
                                    List<TotalFrame> frames;


                                    fram.FrameLayers(out frames, wall,hostObjAttributesAndLayerInfo);
                                }
                            }
                            catch
                            {
                            }

                            // Errors in the framing are swallowed above, so the commit and the
                            // reshow run whether or not the framing threw.
                            GlobalTransaction.CommitTransactionWallPlus();
                            _window?.Show();
                        });
                    }
                    catch
                    {
                        _window?.Show();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }


        protected override void OnFirstTimeShowing()
        {
            StaticInstance = this;
        }

        public FrameConfigurationInfo GetFramingConfig()
        {
            // Throws NullReferenceException when the window is not a MainWindow, since the as-cast
            // yields null; OnApply catches that in its outer catch.
            return (_window as MainWindow).CurrentConfiguration;
        }
    }
}
