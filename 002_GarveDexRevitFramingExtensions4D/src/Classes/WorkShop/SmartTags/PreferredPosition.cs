using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Revit.Extentions.Common.Enums;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

public class PreferredPosition : INotifyPropertyChanged
{
    /// <summary>
    /// Built per instance from every member of the enum, each paired with its localized
    /// description. The XmlIgnore on the property keeps it out of the saved settings.
    /// </summary>
    private Dictionary<TagginRuleAvoidTagOverlap, string> _tagginRuleAvoidTagOverlapValues =
        Enum.GetValues(typeof(TagginRuleAvoidTagOverlap))
            .Cast<TagginRuleAvoidTagOverlap>()
            .ToDictionary(t => t, t => t.GetLocalizationKeyDescription());

    /// <summary>
    /// Static, so the string is localized once, when the type is first used. A later language
    /// change is not picked up, and ResetDefaultTitles restores these cached strings.
    /// </summary>
    private static string _defaultPreferredPositionTitle = Localization.GetString("stagsPreferredPosition");

    private static string _defaultAvoidTagOverlapTitle = Localization.GetString("stagsAvoidTagOverlap");

    private string _preferredPositionTitle = _defaultPreferredPositionTitle;
    private string _avoidTagOverlapTitle = _defaultAvoidTagOverlapTitle;

    /// <summary>
    ///     Represents the visibility of the second preferred position.
    ///     Access to xaml bindings.
    /// </summary>
    [XmlIgnore]
    public Visibility PreferredPosition2ndVisibility
    {
        get => _preferredPosition2ndVisibility;
        set
        {
            _preferredPosition2ndVisibility = value;
            OnPropertyChanged(nameof(PreferredPosition2ndVisibility));
        }
    }

    public void ResetDefaultTitles()
    {
        PreferredPositionTitle = _defaultPreferredPositionTitle;
        AvoidTagOverlapTitle = _defaultAvoidTagOverlapTitle;
    }

    [XmlIgnore]
    public string PreferredPositionTitle
    {
        get => _preferredPositionTitle;
        set
        {
            _preferredPositionTitle = value;
            OnPropertyChanged(nameof(PreferredPositionTitle));
        }
    }

    [XmlIgnore]
    public string AvoidTagOverlapTitle
    {
        get => _avoidTagOverlapTitle;
        set
        {
            _avoidTagOverlapTitle = value;
            OnPropertyChanged(nameof(AvoidTagOverlapTitle));
        }
    }

    #region Event handlers

    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string name)
    {
        var handler = PropertyChanged;
        handler?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    #endregion

    #region Document

    [XmlIgnore]
    public Document CurrentProjectDocument { get; set; }

    #endregion

    #region Constructors

    public PreferredPosition()
    {
        // Sets horizontal before vertical. With PreferredPosition2ndVisibility not yet Visible, a
        // PositionByHost rule would make each setter overwrite the other axis.
        TagginRulePositionHorizontal = TagginRulePositionHorizontal.Center;
        TagginRulePositionVertical = TagginRulePositionVertical.Center;
        TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.None;
        if (CurrentProjectDocument is null) CurrentProjectDocument = GLOBAL_SETTINGS.DocumentStatic;
    }

    #endregion

    #region Logic properties

    /// <summary>
    ///     Represents horizontal tagging rule selected in gui.
    /// </summary>
    public TagginRulePositionHorizontal TagginRulePositionHorizontal
    {
        get => _tagginRulePositionHorizontal;
        set
        {
            // -> if changing (primary) horizontal position to "position by host" option, forcure the second option to position "Center possition".
            if (value == TagginRulePositionHorizontal.PositionByHost &&
                PreferredPosition2ndVisibility != Visibility.Visible)
            {
                _tagginRulePositionVertical = TagginRulePositionVertical.Center;
                OnPropertyChanged(nameof(TagginRulePositionVertical));
            }

            // -> if mutual exclusive host position is selected in... 
            if (value == TagginRulePositionHorizontal.ByElementRebar ||
                _tagginRulePositionHorizontal == TagginRulePositionHorizontal.ByElementRebar)
            {
                _tagginRulePositionHorizontal = value;
                OnPropertyChanged(nameof(AvoidAnnotationOverlapIsEnabled));
                OnPropertyChanged(nameof(DimensionFromRebarIsEnabled));
            }

            _tagginRulePositionHorizontal = value;
            // The vertical choices list is filtered on this value, so it has to be refreshed after
            // every change.
            OnPropertyChanged(nameof(TagginRulePositionVerticalValues));
        }
    }

    /// <summary>
    ///     Represents vertical tagging rule selected in gui.
    /// </summary>
    public TagginRulePositionVertical TagginRulePositionVertical
    {
        get => _tagginRulePositionVertical;
        set
        {
            // -> if changing (primary) vertical position to "position by host" option, forcure the second option to position "Center possition".
            if (value == TagginRulePositionVertical.PositionByHost &&
                PreferredPosition2ndVisibility != Visibility.Visible)
            {
                _tagginRulePositionHorizontal = TagginRulePositionHorizontal.Center;
                OnPropertyChanged(nameof(TagginRulePositionHorizontal));
            }

            // -> if mutual exclusive host position is selected in... 
            if (value == TagginRulePositionVertical.ByElementRebar ||
                _tagginRulePositionVertical == TagginRulePositionVertical.ByElementRebar)
            {
                _tagginRulePositionVertical = value;
                OnPropertyChanged(nameof(AvoidAnnotationOverlapIsEnabled));
                OnPropertyChanged(nameof(DimensionFromRebarIsEnabled));
            }

            _tagginRulePositionVertical = value;
            // The horizontal choices list is filtered on this value.
            OnPropertyChanged(nameof(TagginRulePositionHorizontalValues));
        }
    }

    /// <summary>
    ///     Represents tagging rule (is avoiding overlap with intersected bar) selected in gui.
    /// </summary>
    public TagginRuleAvoidTagOverlap TagginRuleAvoidTagOverlap
    {
        get => _tagginRuleAvoidTagOverlap;
        set
        {
            // if value is none, set AvoidTagOverlap to false.
            AvoidTagOverlap = true;
            if (value == 0) AvoidTagOverlap = false;
            _tagginRuleAvoidTagOverlap = value;
            OnPropertyChanged(nameof(TagginRuleAvoidTagOverlap));
        }
    }

    /// <summary>
    ///     Holds values for tagging rule on the bar position setting (is avoiding overlap with intersected bar).
    /// </summary>
    [XmlIgnore]
    public Dictionary<TagginRuleAvoidTagOverlap, string> TagginRuleAvoidTagOverlapValues
    {
        get => _tagginRuleAvoidTagOverlapValues;
        set => _tagginRuleAvoidTagOverlapValues = value;
    }

    [XmlIgnore]
    public bool RebarPositionByHostVisibility { get; set; }

    [XmlIgnore]
    public bool DimensionFromRebarIsEnabled =>
        !(TagginRulePositionHorizontal == TagginRulePositionHorizontal.ByElementRebar ||
          TagginRulePositionVertical == TagginRulePositionVertical.ByElementRebar);

    /// <summary>
    ///     Holds values for horizontal position of rebar tag.
    /// </summary>
    [XmlIgnore]
    public Dictionary<TagginRulePositionHorizontal, string> TagginRulePositionHorizontalValues
    {
        get
        {
            // -> if (primary) vertical position is "position by host" option, offer only the "Center possition" option.
            if (TagginRulePositionVertical == TagginRulePositionVertical.PositionByHost &&
                PreferredPosition2ndVisibility != Visibility.Visible)
                return _tagginRulePositionHorizontalValues
                    .Where(x => x.Key == TagginRulePositionHorizontal.Center)
                    .ToDictionary(p => p.Key, p => p.Value);
            return _tagginRulePositionHorizontalValues;
        }
        set => _tagginRulePositionHorizontalValues = value;
    }

    /// <summary>
    ///     Holds values for vertical position of rebar tag.
    /// </summary>
    [XmlIgnore]
    public Dictionary<TagginRulePositionVertical, string> TagginRulePositionVerticalValues
    {
        get
        {
            // -> if (primary) horizontal position is "position by host" option, offer only the "Center possition" option.
            if (TagginRulePositionHorizontal == TagginRulePositionHorizontal.PositionByHost &&
                PreferredPosition2ndVisibility != Visibility.Visible)
                return _tagginRulePositionVerticalValues
                    .Where(x => x.Key == TagginRulePositionVertical.Center)
                    .ToDictionary(p => p.Key, p => p.Value);
            return _tagginRulePositionVerticalValues;
        }
        set => _tagginRulePositionVerticalValues = value;
    }

    public RebarAnnotationDimensionInfo AnnotationRebarInfo
    {
        get => _annotationRebarInfo;
        set
        {
            // Every non-null assignment links the info back to this position, including when it
            // replaces an existing info.
            if (value is not null)
                value.PreferredPosition = this;
            _annotationRebarInfo = value;
        }
    }

    public double HorizontalOffset { get; set; }

    /// <summary>
    /// Returns the info's offset instead of HorizontalOffset whenever AnnotationRebarInfo is set.
    /// With a fresh info this is 1.5 (inches), even if HorizontalOffset is 3.
    /// </summary>
    public double GetHorizontalOffsetInclMultipl()
    {
        if (AnnotationRebarInfo != null)
            return AnnotationRebarInfo.HorizontalDimensionTypeOffset;
        return HorizontalOffset;
    }

    public double VerticalOffset { get; set; }

    /// <summary>
    /// Same rule as the horizontal getter: a set AnnotationRebarInfo takes precedence over
    /// VerticalOffset.
    /// </summary>
    public double GetVerticalOffsetInclMultipl()
    {
        if (AnnotationRebarInfo != null)
            return AnnotationRebarInfo.VerticalDimensionTypeOffset;
        return VerticalOffset;
    }

    public double VerticalOffsetByElementFace { get; set; }

    #endregion

    #region Xaml bindings

    /// <summary>
    ///     Represents the visibility of the vertical properties.
    ///     Access to xaml bindings.
    /// </summary>
    [XmlIgnore]
    public Visibility VerticalPropertiesVisibility
    {
        get => _verticalPropertiesVisibility;
        set
        {
            _verticalPropertiesVisibility = value;
            OnPropertyChanged(nameof(VerticalPropertiesVisibility));
        }
    }

    [XmlIgnore]
    public Visibility VerticalOffsetByElementFaceVisibility { get; set; } = Visibility.Collapsed;

    /// <summary>
    ///     Represents the visibility of the horizontal multipliper.
    ///     Access to xaml bindings.
    /// </summary>
    [XmlIgnore]
    public Visibility HorizontalMultiplierVisibility
    {
        get => _horizontalMultiplierVisibility;
        set
        {
            _horizontalMultiplierVisibility = value;
            OnPropertyChanged(nameof(HorizontalMultiplierVisibility));
        }
    }

    private Visibility _horizontalMultiplierVisibility = Visibility.Collapsed;

    /// <summary>
    ///     Represents the visibility of the vertical multipliper.
    ///     Access to xaml bindings.
    /// </summary>
    [XmlIgnore]
    public Visibility VerticalMultiplierVisibility
    {
        get => _verticalMultiplierVisibility;
        set
        {
            _verticalMultiplierVisibility = value;
            OnPropertyChanged(nameof(VerticalMultiplierVisibility));
        }
    }

    private Visibility _verticalMultiplierVisibility = Visibility.Collapsed;

    /// <summary>
    ///     Represents the visibility of the horizontal properties.
    ///     Access to xaml bindings.
    /// </summary>
    [XmlIgnore]
    public Visibility HorizontalPropertiesVisibility
    {
        get => _horizontalPropertiesVisibility;
        set
        {
            _horizontalPropertiesVisibility = value;
            OnPropertyChanged(nameof(HorizontalPropertiesVisibility));
        }
    }

    [XmlIgnore]
    public Visibility HorizontalVerticalOffsetsVisibility { get; set; }

    public bool AvoidTagOverlap { get; set; }

    /// <summary>
    ///     Holds information if user can change between avoiding overlapping with others dimensioning (avoid annotation
    ///     overlap) and dimension from rebar. Can´t be done at the same time.
    ///     Is used for application of Revit parameters (AvoidTagOverlap is the only part used from PreferedPosition and
    ///     Revit parameter AvoidAnnotationOverlap is changed from bool
    ///     DimensionFromRebar from RebarAnnotationDimensionInfo, hence why checking values from this and getting just boolean
    ///     value from it.
    /// </summary>
    [XmlIgnore]
    public bool AvoidAnnotationOverlapIsEnabled
    {
        get
        {
            // Returns true without an info, without its back-reference, or when that position's
            // RebarPositionByHostVisibility is false.
            if (AnnotationRebarInfo != null && AnnotationRebarInfo.PreferredPosition != null &&
                AnnotationRebarInfo.PreferredPosition.RebarPositionByHostVisibility)
                if (!AnnotationRebarInfo.DimensionFromRebar ||
                    TagginRulePositionHorizontal == TagginRulePositionHorizontal.ByElementRebar ||
                    TagginRulePositionVertical == TagginRulePositionVertical.ByElementRebar)
                {
                    // -> if info BySmartTag not visible, hide avoid overlaping with others dimensioning. Also if there is some input to be NOT hidden, its not there and there is no point showing it to user.
                    if (TagginRulePositionHorizontal == TagginRulePositionHorizontal.Center &&
                        VerticalPropertiesVisibility == Visibility.Collapsed ||
                        TagginRulePositionVertical == TagginRulePositionVertical.Center &&
                        HorizontalPropertiesVisibility == Visibility.Collapsed) return false;
                    return true;
                }
                else
                {
                    // Reading this property has a side effect: it resets the overlap rule to None,
                    // which also sets AvoidTagOverlap to false.
                    TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.None;
                    return false;
                }

            return true;
        }
    }

    #endregion

    #region Fields

    private Visibility _preferredPosition2ndVisibility;
    private TagginRulePositionHorizontal _tagginRulePositionHorizontal;
    private TagginRulePositionVertical _tagginRulePositionVertical;
    private TagginRuleAvoidTagOverlap _tagginRuleAvoidTagOverlap;
    private Dictionary<TagginRulePositionHorizontal, string> _tagginRulePositionHorizontalValues;
    private Dictionary<TagginRulePositionVertical, string> _tagginRulePositionVerticalValues;
    private Visibility _verticalPropertiesVisibility;
    private Visibility _horizontalPropertiesVisibility;
    private RebarAnnotationDimensionInfo _annotationRebarInfo;

    #endregion
}
