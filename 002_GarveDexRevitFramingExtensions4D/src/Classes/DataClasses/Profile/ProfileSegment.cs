using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A segment of a frame's profile (a plate line), found by its UID, with the plane of the host's face that it
    /// lies on and the settings kept for it.
    /// </summary>
    public class ProfileSegment : IProfileCurve
    {
        public string UID { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        [XmlIgnore]
        public EndLengthen CurveFacePlane;

        public AdditionalSerializableSettingsBase AdditionalSettings { get; set; }

        /// <summary>
        /// The setting stored under <paramref name="key"/>; false when the segment has none.
        /// </summary>
        public bool GetSetting<T>(string key, out T value)
        {
            value = default;
            return AdditionalSettings != null && AdditionalSettings.GetSetting(key, out value);
        }

        /// <summary>
        /// The settings of the plates that lie on the segment: those of the frame's row of the stud type (a segment
        /// keeps none of its own).
        /// </summary>
        public PlateSettings GetSegmentPlateSetting(TotalFrame frame, StudType studType)
        {
            return frame?.GetTopPlateRotateBySlope(studType);
        }
    }

    /// <summary>A segment of the frame's top profile.</summary>
    public class TopProfileSegment : ProfileSegment { }

    /// <summary>A segment of the frame's bottom profile.</summary>
    public class BottomProfileSegment : ProfileSegment { }
}
