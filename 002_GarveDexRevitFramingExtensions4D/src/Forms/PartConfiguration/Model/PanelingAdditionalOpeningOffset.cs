using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The opening offsets of a part (paneling) configuration: for windows, doors and other openings.
    /// </summary>
    public class PanelingAdditionalOpeningOffset : UiGroupCaption
    {
        public PanelingAdditionalOpeningOffset()
        {
        }

        /// <summary>
        /// From the single offset of files written before the opening settings: each kind of opening starts with it.
        /// </summary>
        public PanelingAdditionalOpeningOffset(double offset)
        {
            Window.Offset = Door.Offset = Opening.Offset = offset;
        }

        public PanelingOpeningSettings Window { get; set; } = new PanelingOpeningSettings();

        public PanelingOpeningSettings Door { get; set; } = new PanelingOpeningSettings();

        public PanelingOpeningSettings Opening { get; set; } = new PanelingOpeningSettings();

        [XmlIgnore]
        public bool IsOnlyOpeningsModification { get; set; }
    }

    /// <summary>
    /// The offsets of one kind of opening of a part configuration; IsSelected selects its tab.
    /// </summary>
    public class PanelingOpeningSettings : SheathingOpeningLayerSettings
    {
        private bool _isSelected;

        [XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Takes the opening split settings that files written before the opening settings keep in the layout: all
        /// openings from the minimal width on get them, with the single offset on every side.
        /// </summary>
        public void AddObsoleteOpeningOffsets(double minimalWidthOfOpeningForSplit, bool horizontalSplitOnOpeningSide, SplitVerticalyNearOpeningType splitVerticallyNearOpeningType)
        {
            WidthSettings.Add(new OpeningWidthSettings
            {
                MinimalWidth = minimalWidthOfOpeningForSplit,
                HorizontalSplitOnOpeningSide = horizontalSplitOnOpeningSide,
                VerticalSplitType = splitVerticallyNearOpeningType,
                TopOffset = Offset,
                BottomOffset = Offset,
                LeftOffset = Offset,
                RightOffset = Offset,
            });
        }
    }
}
