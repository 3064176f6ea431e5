using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The framing settings of a layer: the configuration a frame was made with, in parts.
    /// </summary>
    public partial class DefaultFrameInfo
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
        /// The opening configuration that the frame's opening is framed with (the opening's settings under their
        /// name); null where it was framed with none.
        /// </summary>
        public OpeningModel.Configurations.FrameInfoOpeningConfig GetDefaultOpeningFramingSettings(TotalFrame frame,
            FrameConfigurationData configurationData, GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost,
            GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening opening,
            Autodesk.Revit.DB.Document doc, double openingWidth)
        {
            return opening?.OpeningSettings;
        }
    }
}
