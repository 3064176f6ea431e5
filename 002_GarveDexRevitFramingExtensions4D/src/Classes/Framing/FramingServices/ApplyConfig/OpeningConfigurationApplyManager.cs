/*
 * Applies an opening configuration to one picked opening and rebuilds its frame. Show hides the
 * framing configuration manager and opens the opening window. OnApply reads the window's opening
 * configuration, asks for an opening and reframes its host with the framing manager's current
 * configuration. It then applies the opening settings to the matching opening in the resulting
 * frame and updates that frame, all inside a global transaction run on the modeless framing
 * executor. Closing the window reports the stored configuration type to the caller and shows the
 * framing manager again.
 */
using System.Linq;
using System.Windows;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.ProgressBar;
using Autodesk.Revit.UI;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class OpeningConfigurationApplyManager : OpeningApplyConfigurationManagerBase
    {
        /// <summary>
        /// Supplies the framing configuration used to reframe the host, and is hidden while this
        /// window is open.
        /// </summary>
        private readonly ApplyConfigurationManager _framingApplyConfigurationManager;
        /// <summary>
        /// Called with _ct when the window closes.
        /// </summary>
        private readonly WeakAction<ConfigurationType> _onClose;
        private ConfigurationType _ct;

        public OpeningConfigurationApplyManager(MainWindow window, UIApplication uiApp,
            ApplyConfigurationManager framingApplyConfigurationManager, WallOpeningType openingType,
            OpeningOpeningJoinType openingToOpeningJoinType, WeakAction<ConfigurationType> onClose,
            ConfigurationType ct) :
            base(window, uiApp.ActiveUIDocument, openingToOpeningJoinType, openingType)
        {
            _ct = ct;
            _onClose = onClose;
            _framingApplyConfigurationManager = framingApplyConfigurationManager;
        }

        /// <summary>
        /// Show and OpeningConfigurationWindow_Closed form a pair: the framing manager is hidden
        /// here and shown again on Closed.
        /// </summary>
        public bool? Show()
        {
            InjectApplyButton();
            _window.Closed += OpeningConfigurationWindow_Closed;
            _framingApplyConfigurationManager.Hide();
            return _runModeManager.ShowOpening(_window);
        }

        protected override void OnApply()
        {
            FrameInfoOpeningConfig config = null;

            try
            {
                config = _window.GetCurrentOpeningConfiguration();

                // A null opening configuration ends the method with nothing changed.
                if (config != null)
                {
                    _window.Hide();
                    try
                    {
                        // in order to see UI changes
                        var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                        // Without an executor nothing is applied, and the window is shown again at
                        // once.
                        if (executor == null)
                        {
                            _window.Show();
                        }
                        executor?.Invoke(() =>
                        {
                            GlobalTransaction.StartTransaction();
                            try
                            {
                            // The filter is chosen by the opening type given at construction.
                            var predicate = OpeningSelectionFilterFactory.GetSelectionFilter(_openingType, false, false);
                            FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, predicate, out var openingId,
                                out var singleHost, out _, false);
                            // Both a host and a non-blank opening id are needed; otherwise the
                            // transaction is committed with nothing changed.
                            if (singleHost != null && !string.IsNullOrWhiteSpace(openingId))
                            {
                                FrameConfigurationInfo currentFramingConfig =
                                    _framingApplyConfigurationManager.GetFramingConfig();
                                TotalFrame existingFrame = singleHost.Frames
                                    .FirstOrDefault(x =>
                                        x.CommonWallFrameInfo.InitialConfigurationName ==
                                        currentFramingConfig.ConfigurationName);

                                //we need to update the local config!
                                FilteredFramingService fram = new FilteredFramingService(_uiDoc, currentFramingConfig,
                                    ConfigurationPickMode.ByFramingConfig, singleHost,ApplyFramingConfigurationSource.Opening);
                                var typeInfo = HostObjectUtilities.GetHostObjectType(singleHost.FrameHost.ParentHost);
                                var hostObjAttributesAndLayerInfo = _window?.FrameHostTypesConfig.FindInConfig(typeInfo);

                                // Reframing happens before the opening settings are applied, so
                                // the opening is looked up in the frame just built, which is the
                                // first one returned.
                                fram.FrameLayers(out var frames, singleHost.FrameHost, hostObjAttributesAndLayerInfo);
                                existingFrame = frames.FirstOrDefault();


                                if (existingFrame != null)
                                {
                                    // The opening id must exist in that frame; if it does not, the
                                    // reframed host is committed without opening changes.
                                    FrameOpening fopening =
                                        existingFrame.FindOpening(openingId);
                                    if (fopening != null)
                                    {
                                        // Opening configurations edited in the window are saved to
                                        // the document before they are applied.
                                        _window.WPF.PersistOpeningFromModifyOpeningConfigs(_uiDoc.Document);
                                        //apply default settings, may change opening type for example
                                        FrameOpeningSettingsApplier.ApplyDefault(fopening, config, _uiDoc.Document,
                                            existingFrame);
                                        // OpeningSettingApplyer.Apply runs ApplyDefault again and
                                        // updates the frame itself, so together with the next
                                        // lines the frame is updated twice.
                                        OpeningSettingApplyer oSa =
                                            new OpeningSettingApplyer(_uiDoc.Document, existingFrame);
                                        oSa.Apply(fopening, config);
                                        FramingUpdater fu =
                                            FramingUpdater.GetUpdaterForFrame(singleHost.FrameHost, existingFrame);
                                        fu.UpdateFrame(existingFrame);
                                    }
                                }
                            }

                            }
                            finally
                            {
                                // The commit and the reshow run whether or not the steps above
                                // threw.
                                GlobalTransaction.CommitTransactionWallPlus();
                                _window.Show();
                            }
                        });
                    }
                    catch
                    {
                        // Reached when the executor call itself throws; the window is shown again.
                        _window.Show();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Unsubscribing stops a reused window from calling this handler again; _ct is the
        /// configuration type given at construction.
        /// </summary>
        private void OpeningConfigurationWindow_Closed(object sender, System.EventArgs e)
        {
            if (sender is Window window)
            {
                window.Closed -= OpeningConfigurationWindow_Closed;
            }

            _onClose?.Execute(_ct);
            _framingApplyConfigurationManager.Show();
        }
    }
}
