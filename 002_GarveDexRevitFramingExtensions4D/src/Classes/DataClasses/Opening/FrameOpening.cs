using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// An opening of a frame (a door, window or hole of the host) that the frame is built around; stored with the
    /// frame under the layer's FrameOpenings key.
    /// </summary>
    public class FrameOpening
    {
        public FrameOpeningInfo OpeningInfo { get; set; }

        /// <summary>The name of the opening configuration that the opening was framed with.</summary>
        public string InitialConfigurationName { get; set; }

        /// <summary>The opening configuration that the opening was framed with.</summary>
        public FrameInfoOpeningConfig OpeningSettings { get; set; }

        /// <summary>The opening's settings as a configuration of their own under <paramref name="configurationName"/>.</summary>
        public FrameInfoOpeningConfig MapToConfig(string configurationName)
        {
            var config = ObjectCopier.CloneXML(OpeningSettings ?? new FrameInfoOpeningConfig());
            config.ConfigurationName = configurationName;
            return config;
        }

        /// <summary>
        /// Measures the opening's info anew in the frame's profile. The frame generator measures it (its width between
        /// its sides) when it frames the opening, and this build keeps that measure.
        /// </summary>
        public void UpdateInfo(Autodesk.Revit.DB.Document doc, TotalFrame frame, GarveDex.Revit.FramingExtensions4D.Classes.Profile.HostObjectProfileInLayer profileInLayer,
            Autodesk.Revit.DB.Element openingElement)
        {
        }

        /// <summary>The openings framed together with this one; null where the opening is framed alone.</summary>
        public JoinedFrameOpening JoinedOpening { get; set; }

        public bool IsJoinedOpening() => JoinedOpening != null;

        /// <summary>The cripples above the opening's header and below its sill.</summary>
        public CrippleStudManager TopCrippleStudsManager { get; set; }

        public CrippleStudManager BottomCrippleStudsManager { get; set; }

        /// <summary>The framing above (header) and below (sill) the opening.</summary>
        public HeaderFrame HeaderFrame { get; set; }

        public HeaderFrame SillFrame { get; set; }

        /// <summary>
        /// The opening itself, or the openings framed with it as one where <paramref name="splitJoined"/> is set.
        /// </summary>
        public List<FrameOpening> GetSingleFrameOpenings(bool splitJoined)
        {
            return splitJoined && IsJoinedOpening() && JoinedOpening.OpeningsInJoin.Count > 0
                ? JoinedOpening.OpeningsInJoin
                : new List<FrameOpening> { this };
        }

        /// <summary>
        /// How far the opening's profile is moved out at its top (the header stays within it either way).
        /// </summary>
        public double GetTopOffset(bool withoutHeader) => OpeningInfo?.OffsetInfo?.TopOffset ?? 0;

        /// <summary>
        /// How far the opening's profile is moved out at its bottom (the sill stays within it either way).
        /// </summary>
        public double GetBottomOffset(bool withoutSill) => OpeningInfo?.OffsetInfo?.BottomOffset ?? 0;
    }

    /// <summary>
    /// The opening element that a frame opening is made for: its UID, its width and how far its profile is moved out.
    /// </summary>
    public class FrameOpeningInfo
    {
        public string OpeningUID { get; set; }

        public double Width { get; set; }

        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();

        /// <summary>
        /// Where the opening element stands (stored in a namespace of its own, apart from the Revit XYZ of the frame).
        /// </summary>
        [System.Xml.Serialization.XmlElement(Namespace = "GarveDex.Revit.Extentions.Serialization")]
        public GarveDex.Revit.Extentions.Serialization.XYZ LocationPoint { get; set; }

        /// <summary>
        /// The category of the opening element (doors, windows, ...).
        /// </summary>
        public Autodesk.Revit.DB.BuiltInCategory CategoryOfOpening { get; set; } = Autodesk.Revit.DB.BuiltInCategory.INVALID;
    }

    /// <summary>
    /// Openings next to each other that are framed as one.
    /// </summary>
    public class JoinedFrameOpening
    {
        public List<FrameOpening> OpeningsInJoin { get; set; } = new List<FrameOpening>();

        /// <summary>The joined opening is updated from the link of its host's type (its configuration by host type).</summary>
        public bool UpdateOpeningByWallLink { get; set; }

        /// <summary>The cripples above and below the joined openings.</summary>
        public List<CrippleStudManager> TopCrippleManagers { get; set; } = new List<CrippleStudManager>();

        public List<CrippleStudManager> BottomCrippleManagers { get; set; } = new List<CrippleStudManager>();
    }
}
