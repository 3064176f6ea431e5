using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>The frame's opening made for the opening element with the UID; null when it has none.</summary>
        public FrameOpening SearchOpening(string openingUid, FramingHost frameHost) => FrameOpeningUtils.FindOpening(this, openingUid);

        /// <summary>
        /// The frame takes the settings as its configuration: the layout of its studs (<paramref name="applyStudsLayout"/>)
        /// and its tool settings and filter (<paramref name="applyToolsSettings"/>), as the frame generator gives them.
        /// The frame keeps no settings of its own beside the configuration's, so <paramref name="applyRealDefaults"/>
        /// takes the same ones.
        /// </summary>
        public void SetDefault(DefaultFrameInfo defaultSettings, bool applyRealDefaults, bool applyStudsLayout, bool applyToolsSettings)
        {
            DefaultFrameInfo = defaultSettings;
            if (CommonWallFrameInfo == null)
                return;

            CommonWallFrameInfo.InitialConfigurationName = (defaultSettings as FrameConfigurationInfo)?.ConfigurationName
                                                          ?? CommonWallFrameInfo.InitialConfigurationName;
            if (applyToolsSettings)
            {
                CommonWallFrameInfo.ToolsSettings = defaultSettings.DefaultWallFrame.ToolsSettings;
                CommonWallFrameInfo.Filter = defaultSettings.DefaultWallFrame.Filter;
            }

            if (applyStudsLayout)
            {
                var studs = defaultSettings.DefaultVerticalStudsInfo;
                CommonWallFrameInfo.StudSpacingType = studs.StudSpacingType;
                CommonWallFrameInfo.FirstStudSpacingType = studs.FirstStudSpacingType;
                CommonWallFrameInfo.Spacing = studs.Spacing;
                CommonWallFrameInfo.DGL1 = studs.DGL1;
                CommonWallFrameInfo.DGR1 = studs.DGR1;
                CommonWallFrameInfo.SameStartEndOffset = studs.SameStartEndOffset;
            }
        }

        /// <summary>The data of the frame's configuration (its name) for openings of the type.</summary>
        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingType)
        {
            return new FrameConfigurationData { ConfigurationName = CommonWallFrameInfo?.InitialConfigurationName ?? "", OpeningType = openingType };
        }
    }
}
