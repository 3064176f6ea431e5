using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// The settings of the configuration that a smart dimension was made with, kept on the dimension: its sides, text
    /// notes, whether it is a total (diagonal or not) or joined, its split settings and its mark.
    /// </summary>
    public class MeasurementSettingsFromDimensionConfig
    {
        public MeasurementSettingsFromDimensionConfig()
        {
        }

        public MeasurementSettingsFromDimensionConfig(VerticalDirection verticalSide, HorizontalDirection horizontalSide,
            TextNoteText textNoteText, MainTextNoteSettings mainTextNoteSettings, bool isTotalDimension, bool joinMeasures,
            bool isDiagonalTotalDimension, SplitDimensionOnEqualitySettings splitSettings, string tag)
        {
            VerticalSide = verticalSide;
            HorizontalSide = horizontalSide;
            TextNoteText = textNoteText;
            MainTextNoteSettings = mainTextNoteSettings;
            IsTotalDimension = isTotalDimension;
            JoinMeasures = joinMeasures;
            IsDiagonalTotalDimension = isDiagonalTotalDimension;
            SplitSettings = splitSettings;
            Tag = tag;
        }

        public VerticalDirection VerticalSide { get; set; }

        public HorizontalDirection HorizontalSide { get; set; }

        public TextNoteText TextNoteText { get; set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }

        public bool IsTotalDimension { get; set; }

        public bool JoinMeasures { get; set; }

        public bool IsDiagonalTotalDimension { get; set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        public string Tag { get; set; }

        /// <summary>The number of elements the dimension measures, totals aside, or -1 where unknown.</summary>
        public int TotalMeasuredElementWithoutTotal { get; set; } = -1;
    }
}
