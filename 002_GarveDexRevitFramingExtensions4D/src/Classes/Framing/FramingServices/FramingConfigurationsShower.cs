using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Mui = Ac.Mui;

using GarveDex.GlobalConstants;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.Extensions;
using GarveDex.ElementUtils;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.CompoundStructureExtensions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;
using WptType = GarveDex.Revit.FramingExtensions4D.WallPlusType;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FramingConfigurationsShower
    {
        public Result OpenFramingConfigurationWindow(BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc)
        {
            try
            {
                var x = WallPlusConfigRepository.GetConfigurationsRepository();// x is possible null

                GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;

                var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Framing);
                if ((GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                    && GLOBAL_STATE.WPT == WptType.Framing && GarveDex.HelpWindow.ToolTipModlessWindow.HelpWindowBase.IsFramingToolSupported())
                {
                    var s = form.FindResource("MainWindowHelperStyle");
                    form.Style = s as System.Windows.Style;
                    if (GarveDex.CommonControls.UI.PopupVideo.VideoPopupControlHelpers.ShouldShowPopup(GLOBAL_STATE.VersionMinor))
                    {
                        form.Loaded += (s, e) =>
                        {
                            var helpButton = form.Template.FindName("HelpButton", form) as System.Windows.Controls.Button;
                            if (helpButton != null)
                            {
                                GarveDex.CommonControls.UI.PopupVideo.VideoPopupControl.StartPopupWindow(helpButton, GLOBAL_STATE.VersionMinor, "InitialPopup");
                            }
                        };
                    }
                }
                new DataClasses.DefaultConfig.Validation.FrameConfigurationMissingTypesValidator(form, doc, null);

                form.InitFramingConfigurationWindow(doc, beamCache, globalDetails);
                if (form.FromWasClosedByMissingTypesReport) return Result.Succeeded;
                form.SetTitle(Mui.Localization.GetString("globalCaptionDefaultFramingParameters"));
                form.Width = 1020;
                form.Height = 750;
                GarveDex.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(form, "FramingConfigurationWindowSettings.xml", true, true);
                GarveDex.Common.UI.RevitOwnerWindowHandler.SetOwner(form);
                GarveDex.DataAnalytics.GoogleAnalytics.Ga4TrackerHelper.AttachGATrakcingToWindow(form, false);
                new Classes.Framing.FramingServices.ApplyConfig.ApplyConfigurationManager(form, new UIApplication(doc.Application)).Show();
                form = null;
                beamCache = null;
                globalDetails = null;
            }
            catch (Exception ex)
            {
            }
            return Result.Succeeded;
        }
    }
}
