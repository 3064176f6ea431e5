/*
 * Holds the tag settings for one view type (positions, leader, template and orientation) and
 * reports changes to a WPF binding layer through INotifyPropertyChanged. Several getters change
 * state as a side effect. Reading PreferredPosition2nd switches both position objects between
 * plain-tag and multi-rebar annotation layouts. Reading TaggingTemplate resolves the template name
 * and registers this instance's refresh callback in the static GuidAndName.DoOnChangedGUID.
 * Reading IsTagOrientationEnabled inspects the Revit element behind the selected GUID and may
 * force TagOrientation. SetEventAggregator must run before that callback fires, because the
 * callback publishes two Prism events through the aggregator.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;
using static GarveDex.Revit.FramingExtensions4D.GLOBAL_SETTINGS;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using TagOrientation = GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums.TagOrientation;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingDetails : INotifyPropertyChanged
    {
        /// <summary>
        /// This static default is resolved once for the type and shared by all instances. Leaving
        /// multi-rebar mode restores TagTypeTitle to this value.
        /// </summary>
        static string _defaultTagTypeTitle = Localization.GetString("stagsTagType", "stagsTagType");
        /// <summary>
        /// Stays null until multi-rebar mode needs a second position or a value is assigned.
        /// </summary>
        PreferredPosition _preferredPosition2nd;
        /// <summary>
        /// The aggregator can only be set through SetEventAggregator, not through the constructor
        /// or the EventAggregator property.
        /// </summary>
        [XmlIgnore]
        IEventAggregator _eventAggregator;
        /// <summary>
        /// Created empty by the TaggingTemplate getter the first time it is read while null.
        /// </summary>
        TaggingConfigItem _taggingTemplate;
        /// <summary>
        /// The public setter also migrates the old overlap flag, as described on
        /// SetupAvoidTagOverlapForOldConfigs.
        /// </summary>
        TagOrientation _tagOrientation;

        [XmlIgnore]
        public IEventAggregator EventAggregator
        {
            get
            {
                return this._eventAggregator;
            }
        }

        public string Name { get; set; }

        public ElementViewType ViewType { get; set; }

        public PreferredPosition PreferredPosition { get; set; }

        /// <summary>
        /// This flag is not serialized, so after loading it is false until set again. Its value
        /// decides what the next read of PreferredPosition2nd does.
        /// </summary>
        [XmlIgnore]
        public bool TagMultiRebarAnnotation { get;set; }

        /// <summary>
        /// A read gives one of three results. If the value is null and the flag is off, it returns
        /// null and changes nothing. If the flag is on, SetupPreferredPositionAnnotationType runs,
        /// creating the object when needed. If an object exists and the flag is off, the second
        /// position is hidden and the first one gets its plain-tag visibility and titles back.
        /// </summary>
        public PreferredPosition PreferredPosition2nd
        {
            get
            {
                if (_preferredPosition2nd == null)
                {
                    if (TagMultiRebarAnnotation)
                    {
                        SetupPreferredPositionAnnotationType();
                    }
                }
                else if(_preferredPosition2nd != null)
                {                    
                    if (!TagMultiRebarAnnotation)
                    {
                        // This branch is the reverse of SetupPreferredPositionAnnotationType: the
                        // multipliers are collapsed and the offsets and both property groups are
                        // shown again.
                        this._preferredPosition2nd.PreferredPosition2ndVisibility = System.Windows.Visibility.Collapsed;
                        this.PreferredPosition.VerticalMultiplierVisibility = System.Windows.Visibility.Collapsed;
                        this.PreferredPosition.HorizontalMultiplierVisibility = System.Windows.Visibility.Collapsed;
                        this.PreferredPosition.HorizontalVerticalOffsetsVisibility = System.Windows.Visibility.Visible;
                        this.PreferredPosition.VerticalPropertiesVisibility = System.Windows.Visibility.Visible;
                        this.PreferredPosition.HorizontalPropertiesVisibility = System.Windows.Visibility.Visible;
                        this.PreferredPosition.ResetDefaultTitles();                        
                        this.TagTypeTitle = _defaultTagTypeTitle;
                    }
                    if (TagMultiRebarAnnotation)
                    {
                        SetupPreferredPositionAnnotationType();
                    }
                }
                return this._preferredPosition2nd;
            }
            set
            {
                _preferredPosition2nd = value;
            }
        }
        /// <summary>
        /// Relabels the first position as the annotation position and the second as the tag
        /// position. Both show multipliers and hide offsets. The second position offers the first
        /// one's horizontal and vertical options, minus ByElementRebar.
        /// </summary>
        private void SetupPreferredPositionAnnotationType()
        {                        
            this.PreferredPosition.PreferredPositionTitle = Localization.GetString("PreferredAnnotationPosition", "preferred Annotation position");
            this.PreferredPosition.AvoidTagOverlapTitle = Localization.GetString("stagsAvoidAnnotationOverlap", "stagsAvoidAnnotationOverlap");

            // An existing second position is reused, so the values it already stores survive a
            // switch.
            _preferredPosition2nd = _preferredPosition2nd ?? new PreferredPosition();
            _preferredPosition2nd.PreferredPosition2ndVisibility = System.Windows.Visibility.Visible;
            _preferredPosition2nd.PreferredPositionTitle = Localization.GetString("PreferredTagPosition", "preferred tag position");
            if (_preferredPosition2nd.AnnotationRebarInfo != null)
            {
                _preferredPosition2nd.AnnotationRebarInfo.TagginRuleAvoidTagOverlapVisibility = System.Windows.Visibility.Collapsed;
            }
            this.PreferredPosition.HorizontalVerticalOffsetsVisibility = System.Windows.Visibility.Collapsed;
            _preferredPosition2nd.HorizontalVerticalOffsetsVisibility = System.Windows.Visibility.Collapsed;
            // ToDictionary creates new dictionaries on every call, copied from the first
            // position's current options.
            _preferredPosition2nd.TagginRulePositionHorizontalValues = this.PreferredPosition.TagginRulePositionHorizontalValues
                .Where(x => x.Key != TagginRulePositionHorizontal.ByElementRebar)
                .ToDictionary(x => x.Key, x => x.Value);
            _preferredPosition2nd.TagginRulePositionVerticalValues = this.PreferredPosition.TagginRulePositionVerticalValues
                .Where(x => x.Key != TagginRulePositionVertical.ByElementRebar)
                .ToDictionary(x => x.Key, x => x.Value);
            this.TagTypeTitle = Localization.GetString("stagsAnnotationType", "annotation type");

            this.PreferredPosition.VerticalMultiplierVisibility = System.Windows.Visibility.Visible;
            this.PreferredPosition.HorizontalMultiplierVisibility = System.Windows.Visibility.Visible;
            _preferredPosition2nd.VerticalMultiplierVisibility = System.Windows.Visibility.Visible;
            _preferredPosition2nd.HorizontalMultiplierVisibility = System.Windows.Visibility.Visible;
            this.PreferredPosition.VerticalPropertiesVisibility = System.Windows.Visibility.Visible;
            this.PreferredPosition.HorizontalPropertiesVisibility = System.Windows.Visibility.Visible;
            // These view checks override the Visible values set just above. FrontView hides the
            // first position's vertical controls, TopView hides its horizontal ones, and other
            // views keep both.
            if (this.ViewType == ElementViewType.FrontView)
            {
                this.PreferredPosition.VerticalMultiplierVisibility = System.Windows.Visibility.Collapsed;
                this.PreferredPosition.VerticalPropertiesVisibility = System.Windows.Visibility.Collapsed;
            }
            if (this.ViewType == ElementViewType.TopView)
            {
                this.PreferredPosition.HorizontalMultiplierVisibility = System.Windows.Visibility.Collapsed;
                this.PreferredPosition.HorizontalPropertiesVisibility = System.Windows.Visibility.Collapsed;
            }

        }


        [XmlIgnore]
        public bool IsEnabled { get; set; } = true;

        [XmlIgnore]
        public bool TagOrientationVisibility { get; set; } = true;

        /// <summary>
        /// Each instance starts with the shared static default title.
        /// </summary>
        string _tagTypeTitle =  _defaultTagTypeTitle;

        /// <summary>
        /// PreferredPosition and LeaderConfig are never null after construction, and many members
        /// dereference PreferredPosition without a check. The second position is left null.
        /// </summary>
        public TaggingDetails()
        {
            this.PreferredPosition = new PreferredPosition();
            this.LeaderConfig = new LeaderConfig();
        }

        /// <summary>
        /// Must be called before the DoOnChangedGUID callback can run, because
        /// RevokeIsTagOrientationVisible uses _eventAggregator without a null check.
        /// </summary>
        public void SetEventAggregator(IEventAggregator eventAggregator)
        {
            this._eventAggregator = eventAggregator;            
        }

        /// <summary>
        /// DoOnChangedGUID is static, so finalizing an instance clears it only when this instance
        /// registered the current handler.
        /// </summary>
        ~TaggingDetails()
        {
            // The handler is read once into a local so the null check and the owner check see the
            // same delegate. Its Target is the instance whose method was registered.
            var handler = GuidAndName.DoOnChangedGUID;
            if (handler != null && ReferenceEquals(handler.Target, this))
                GuidAndName.DoOnChangedGUID = null;
        }

        /// <summary>
        /// Asks bindings to re-read the header colour and IsTagOrientationEnabled, which repeats
        /// the element lookup. It then publishes both payload-free Prism events.
        /// </summary>
        void RevokeIsTagOrientationVisible()
        {   
            OnPropertyChanged(nameof(CustomTabHeaderColor));
            OnPropertyChanged(nameof(IsTagOrientationEnabled));
            _eventAggregator.GetEvent<TaggingNodeSettingChanged>().Publish();
            _eventAggregator.GetEvent<TaggingTab123SettingChanged>().Publish();
        }

        /// <summary>
        /// When a real GUID is selected, the getter copies the matching template's Name from
        /// AllTemplates into TaggingGUID. If nothing matches, the stored name is kept.
        /// </summary>
        public TaggingConfigItem TaggingTemplate
        {
            get
            {
                if (_taggingTemplate == null)
                {
                    _taggingTemplate = new TaggingConfigItem();
                }
                else if (_taggingTemplate != null && _taggingTemplate.TaggingGUID.GUID != null && _taggingTemplate.TaggingGUID.GUID != "-1")
                {
                    if (_taggingTemplate.AllTemplates != null && _taggingTemplate.AllTemplates.Count > 0)
                    {
                        var tagInfo = _taggingTemplate.AllTemplates.FirstOrDefault(x => x.GUID == _taggingTemplate.TaggingGUID.GUID);
                        if (tagInfo != null)
                        {
                            _taggingTemplate.TaggingGUID.Name = tagInfo.Name;
                        }
                    }
                }
                // This registers only when something is bound. Each such read replaces the static
                // callback, so the most recent instance to be read owns it.
                if(this.PropertyChanged != null)
                    GuidAndName.DoOnChangedGUID = RevokeIsTagOrientationVisible;
                return _taggingTemplate;
            }
            set
            {
                _taggingTemplate = value;
            }
        }

        /// <summary>
        /// Green for any template GUID other than "-1", red otherwise. The read goes through the
        /// TaggingTemplate getter, so it can also register the callback. The setter ignores its
        /// value and only raises the change notice.
        /// </summary>
        [XmlIgnore]
        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get
            {
                if (this.TaggingTemplate.TaggingGUID.GUID != "-1")
                {
                    return CustomTabControlHeaderColor.GreenBorder;
                }
                return CustomTabControlHeaderColor.RedBorder;
            }
            set
            {
                OnPropertyChanged(nameof(CustomTabHeaderColor));
            }
        }

        /// <summary>
        /// Returns true unless the resolved family symbol's family has an integer parameter with
        /// built-in id -1012807 set to 1. When the symbol was reached through a multi-reference
        /// annotation type, the orientation control is hidden. When it was reached directly, the
        /// orientation is forced to match the view.
        /// </summary>
        [XmlIgnore]
        public bool IsTagOrientationEnabled
        {
            get
            {
                // The control is shown again before every check, so a hide from an earlier
                // template does not carry over.
                TagOrientationVisibility = true;
                OnPropertyChanged(nameof(TagOrientationVisibility));
                bool hasGenericTag = false;
                var selectedGUID = this.TaggingTemplate.TaggingGUID.GUID;
                var element = DocumentStatic.GetElement(selectedGUID);
                if (element != null)
                {
                    // Set only when the element was reached through an annotation type. That later
                    // chooses between hiding the control and forcing the orientation.
                    ElementId tagId = null;
                    if (element is MultiReferenceAnnotationType)
                    {
                        tagId = (element as MultiReferenceAnnotationType).TagTypeId;
                        element = DocumentStatic.GetElement(tagId);
                    }

                    if (element is FamilySymbol familySymbol)
                    {
                        foreach (Parameter param in familySymbol.Family.Parameters)
                        {
                            if (((long)(param.Definition as InternalDefinition).BuiltInParameter == -1012807L) &&
                                param.AsInteger() == 1)
                            {
                                hasGenericTag = true;
                                if (tagId != null)
                                {
                                    TagOrientationVisibility = false;
                                    OnPropertyChanged(nameof(TagOrientationVisibility));
                                    return false;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!hasGenericTag)
                    return true;
                // TopView forces Vertical, and FrontView and every other view force Horizontal.
                // Going through the property setter also triggers the overlap migration.
                switch (ViewType)
                {
                    case ElementViewType.TopView:
                        TagOrientation = TagOrientation.Vertical;
                        break;
                    case ElementViewType.FrontView:
                        TagOrientation = TagOrientation.Horizontal;
                        break;
                    default:
                        TagOrientation = TagOrientation.Horizontal;
                        break;
                }
                OnPropertyChanged(nameof(TagOrientation));
                return false;
            }
        }

        /// <summary>
        /// Switched between the default title and the annotation title by the multi-rebar layout
        /// code.
        /// </summary>
        [XmlIgnore]
        public string TagTypeTitle
        {
            get
            {
                return _tagTypeTitle;
            }
            set
            {
                _tagTypeTitle = value;
                OnPropertyChanged(nameof(TagTypeTitle));
            }
        }

        /// <summary>
        /// The setter raises no change notice itself, so IsTagOrientationEnabled raises one after
        /// forcing a value. The setter also runs when a stored value is assigned on load.
        /// </summary>
        public TagOrientation TagOrientation
        {
            get
            {
                return _tagOrientation;
            }
            set
            {
                _tagOrientation = value;
                SetupAvoidTagOverlapForOldConfigs(value);
            }
        }

        /// <summary>
        /// When only the boolean AvoidTagOverlap is set and the direction is still None, it is
        /// turned into a direction matching the orientation. A direction that is already chosen is
        /// never overwritten. This depends on PreferredPosition already holding its values when the
        /// orientation is assigned.
        /// </summary>
        private void SetupAvoidTagOverlapForOldConfigs(TagOrientation value)
        {
            if (PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.None && PreferredPosition.AvoidTagOverlap)
            {
                if (value == TagOrientation.Vertical)
                {
                    PreferredPosition.TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.Vertically;
                }
                else
                {
                    PreferredPosition.TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.Horizontally;
                }
            }
        }
        /// <summary>
        /// Assigned in the constructor, so it is non-null unless something sets it to null later.
        /// </summary>
        public LeaderConfig LeaderConfig { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
