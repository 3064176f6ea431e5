using System.Collections.Generic;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The opening offsets of one side (inner or outer) of the sheathing: for windows, doors and other openings,
    /// each on the first and the second layer.
    /// </summary>
    public class SheathingAdditionalOpeningOffset : UiGroupCaption
    {
        public SheathingOpeningOffsets Window { get; set; } = new SheathingOpeningOffsets();

        public SheathingOpeningOffsets Door { get; set; } = new SheathingOpeningOffsets();

        public SheathingOpeningOffsets Opening { get; set; } = new SheathingOpeningOffsets();

        [XmlIgnore]
        public bool IsOnlyOpeningsModification { get; set; }

        [XmlIgnore]
        public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> FirstLayerOpenings => new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
        {
            { SheathingOpeningType.Window, Window.FirstLayer },
            { SheathingOpeningType.Door, Door.FirstLayer },
            { SheathingOpeningType.Opening, Opening.FirstLayer },
        };

        [XmlIgnore]
        public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> SecondLayerOpenings => new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
        {
            { SheathingOpeningType.Window, Window.SecondLayer },
            { SheathingOpeningType.Door, Door.SecondLayer },
            { SheathingOpeningType.Opening, Opening.SecondLayer },
        };

        /// <summary>
        /// The kind of sheathing opening of an opening element's category: windows, doors, and any other opening.
        /// </summary>
        public static SheathingOpeningType MapCategoryToSheathingOpeningType(Autodesk.Revit.DB.BuiltInCategory category)
        {
            switch (category)
            {
                case Autodesk.Revit.DB.BuiltInCategory.OST_Windows:
                    return SheathingOpeningType.Window;
                case Autodesk.Revit.DB.BuiltInCategory.OST_Doors:
                    return SheathingOpeningType.Door;
                default:
                    return SheathingOpeningType.Opening;
            }
        }
    }

    /// <summary>
    /// The offsets of one kind of opening on the first and the second sheathing layer; IsSelected selects its tab.
    /// </summary>
    public class SheathingOpeningOffsets : UiGroupCaption
    {
        private bool _isSelected;

        [XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public SheathingOpeningLayerSettings FirstLayer { get; set; } = new SheathingOpeningLayerSettings();

        public SheathingOpeningLayerSettings SecondLayer { get; set; } = new SheathingOpeningLayerSettings();
    }
}
