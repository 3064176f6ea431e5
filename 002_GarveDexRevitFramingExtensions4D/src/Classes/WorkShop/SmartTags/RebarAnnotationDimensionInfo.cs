/*
 * Holds the horizontal and vertical dimension-type offsets, both defaulting to 1.5, and a
 * DimensionFromRebar flag that is not stored here. The flag is read from and written to the
 * attached TaggingRule. PreferredPosition is the back-link set by
 * PreferredPosition.AnnotationRebarInfo, and setting the flag tells that position to re-evaluate
 * AvoidAnnotationOverlapIsEnabled.
 */
using System.Windows;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

public class RebarAnnotationDimensionInfo
{
    [XmlIgnore] public TaggingRule TaggingRule;

    [XmlIgnore] public PreferredPosition PreferredPosition { get; set; }

    public RebarAnnotationDimensionInfo()
    {
        HorizontalDimensionTypeOffset = 1.5;
        VerticalDimensionTypeOffset = 1.5;
    }

    /// <summary>
    ///     In inches.
    /// </summary>
    public double HorizontalDimensionTypeOffset { get; set; }

    /// <summary>
    ///     In inches.
    /// </summary>
    public double VerticalDimensionTypeOffset { get; set; }

    public Visibility TagginRuleAvoidTagOverlapVisibility { get; set; }

    public bool DimensionFromRebar
    {
        // Reads false when no TaggingRule is attached, whatever was assigned before.
        get => TaggingRule is { DimensionFromRebarGlobal: true };
        set
        {
            // Without a linked PreferredPosition the assignment is dropped entirely, even if a
            // TaggingRule is present.
            if (PreferredPosition is not null)
            {
                if (TaggingRule is not null) TaggingRule.DimensionFromRebarGlobal = value;
                PreferredPosition.OnPropertyChanged(nameof(PreferredPosition.AvoidAnnotationOverlapIsEnabled));
            }
        }
    }

    public bool DeleteDuplicates { get; set; }
}
