using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The framing settings of a layer: the configuration a frame was made with, in parts.
    /// </summary>
    [XmlInclude(typeof(FrameConfigurationInfo))]
    public class DefaultFrameInfo
    {
        public CommonFramingSettings DefaultCommonFramingSettings { get; set; } = new CommonFramingSettings();

        public VerticalStudsInfo DefaultVerticalStudsInfo { get; set; } = new VerticalStudsInfo();

        public WallOffsetsInfo DefaultWallOffsetsInfo { get; set; } = new WallOffsetsInfo();

        public WallCommonInfo DefaultWallCommonInfo { get; set; } = new WallCommonInfo();

        public PlateSettings TopPlateSettings { get; set; } = new PlateSettings();

        public PlateSettings BottomPlateSettings { get; set; } = new PlateSettings();

        public PlateSettings TopCoverSettings { get; set; } = new PlateSettings();

        public PlateSettings BottomPadSettings { get; set; } = new PlateSettings();

        public RidgeSettings RidgeSettings { get; set; } = new RidgeSettings();

        /// <summary>
        /// The opening configuration that the frame's opening is framed with: for a door or window, the one that the
        /// door or window configuration ranges (cDefaultDoorConfig, cDefaultWindowConfig) give for its width among the
        /// frame's framing configuration's; else this configuration's own, the one cFrameWall frames with: under its name and
        /// type, with no override types (header and sill of the plates' type, cripples of the studs'), a door's or a window's.
        /// </summary>
        public OpeningModel.Configurations.FrameInfoOpeningConfig GetDefaultOpeningFramingSettings(TotalFrame frame,
            FrameConfigurationData configurationData, GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost,
            GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening opening,
            Autodesk.Revit.DB.Document doc, double openingWidth)
        {
            var openingType = doc?.GetElement(opening?.OpeningInfo?.OpeningUID ?? "")?.Category?.BuiltInCategory switch
            {
                Autodesk.Revit.DB.BuiltInCategory.OST_Doors => WallOpeningType.Door,
                Autodesk.Revit.DB.BuiltInCategory.OST_Windows => WallOpeningType.Window,
                _ => WallOpeningType.Undefined
            };
            return (openingType == WallOpeningType.Undefined ? null
                : OpeningConfigurationRanges.Get(openingType).FindConfiguration(configurationData, openingWidth)) ?? new OpeningModel.Configurations.FrameInfoOpeningConfig
            {
                ConfigurationName = (this as FrameConfigurationInfo)?.ConfigurationName ?? frame?.CommonWallFrameInfo?.InitialConfigurationName,
                CT = DefaultCommonFramingSettings.ConfigType,
                OpeningType = openingType == WallOpeningType.Door ? WallOpeningType.Door : WallOpeningType.Window
            };
        }

        /// <summary>The settings of the frame's ends and joins with other frames.</summary>
        public DefaultWallFrameInfo DefaultWallFrame { get; set; } = new DefaultWallFrameInfo();

        public BracingInfo DefaultBracingInfo { get; set; } = new BracingInfo { GroupName = "Bracing" };

        public BracingInfo DefaultCornerBracingInfo { get; set; } = new BracingInfo { GroupName = "CornerBracing" };

        public BraceGroupSettings DefaultBracingGroupSettings { get; set; } = new BraceGroupSettings();

        public NoggingsConfiguration NoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration VerticalNoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration VerticalFreeNoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration CutOpeningsConfiguration { get; set; } = new NoggingsConfiguration();
    }
}
