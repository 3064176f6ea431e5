/*
 * Holds one layer's sheathing layout settings for the part configuration form, serving both as the
 * XML-serialized record and as the WPF binding source. Until OffsetsSettings is first read, the
 * flat offset properties read their backing fields. That getter then seeds one editable row per
 * location from them, and from then on the flat getters read the rows, so serializing after
 * editing captures the values entered in the UI. Several setters keep options mutually exclusive
 * and raise notifications for the derived enabled flags. Obsolete XML aliases bring renamed or
 * migrated values in on load, and the two clone helpers return shallow copies.
 */
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration.Split_Part_Tool;
using GarveDex.Wpf.Extensions.Attributes;
using Prism.Commands;
using System.Windows.Controls;
using System.Windows;
using Ac.Mui;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using Autodesk.Revit.UI;
using GarveDex.GlobalConstants;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingDimensioning;
using GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingLayout : UiGroupCaption
    {
        /// <summary>
        /// One editable row of the offsets grid, tied to one location. Only DoNotExcludeOffsetParts
        /// raises a change notification through SetProperty; the other properties are plain. The
        /// cross-row syncing set up in OffsetsSettings listens for that one notification.
        /// </summary>
        public class OffsetSettingVM : GarveDex.Wpf.Extensions.Base.BindableBase
        {
            public OffsetLocationVM Location { get; set; }
            public string LocationTitle { get; set; }
            public double LayerOffset { get; set; }
            public bool ApplyHorizontally { get; set; }
            public double MinimalOpeningWidth { get; set; }
            public double SplitOffset { get; set; }
            private bool _doNotExcludeOffsetParts;
            public bool DoNotExcludeOffsetParts { get => _doNotExcludeOffsetParts; set => SetProperty(ref _doNotExcludeOffsetParts, value); }
            /// <summary>
            /// DisableSplitOffset and DisableDoNotExcludeOffsetParts are set only on the Start and
            /// End rows built for the split-part tool.
            /// </summary>
            public bool DisableSplitOffset { get; set; }
            public bool DisableDoNotExcludeOffsetParts { get; set; }
        }

        /// <summary>
        /// Locations a row can describe; each attribute pairs a localization key with fallback
        /// text. Bottom, Top and their sloped variants always get a row, while Start and End rows
        /// are added only when SplitPartsConfigurationRepository.IsSplitPartTool is true.
        /// </summary>
        public enum OffsetLocationVM
        {
            [LocalizationKey("labelSheathingOffsetBottomLocation", "Bottom/Base")]
            Bottom,
            [LocalizationKey("labelSheathingOffsetTopLocation", "Top/End")]
            Top,
            [LocalizationKey("labelSheathingSlopedBottomOffsetLocation", "Sloped Bottom/Base")]
            SlopedBottom,
            [LocalizationKey("labelSheathingSlopedTopOffsetLocation", "Sloped Top/End")]
            SlopedTop,
            [LocalizationKey("globalCaptionStart", "Start")]
            Start,
            [LocalizationKey("globalCaptionEnd", "End")]
            End
        }

        private bool _perpendicularToStudJoist;
        private bool _verticalSplitByElementSplitParameter;
        private bool _splitInSingleRound;


        private bool _splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds;
        /// <summary>
        /// These three start true, so a new layout is parallel to the stud/joist, aligns with studs
        /// and tries to merge. _perpendicularToStudJoist starts false, matching the complement that
        /// the two direction setters keep.
        /// </summary>
        private bool _parallelToStudJoist = true;
        private bool _tryToMergeParts = true;
        private bool _allignWithStuds = true;
        private bool _includeSecondaryStudSystemToPartSplitAsBlockCenter;
        private bool _applyDivisionProfileFromSplitStud;
        private bool _applyHorizontallyBottom;
        private bool _applyHorizontallyBottomSloped;
        private bool _applyHorizontallyTop;
        private bool _applyHorizontallyTopSloped;
        /// <summary>
        /// Backing values for the flat offset properties. Each is read only while _offsetsSettings
        /// is null, which means during XML load and while OffsetsSettings seeds its rows.
        /// </summary>
        private double _bottomOffset;
        private double _bottomMinimalOpeningWidth;
        private double _bottomSlopedOffset;
        private double _bottomSlopedMinimalOpeningWidth;
        private double _topOffset;
        private double _startOffset;
        private double _endOffset;
        private double _topMinimalOpeningWidth;
        private double _topSlopedOffset;
        private double _topSlopedMinimalOpeningWidth;
        private ObservableCollection<OffsetSettingVM> _offsetsSettings;
        private bool _doNotExcludeSplitOffParts;
        private double _bottomSplitOffOffset;
        private double _topSplitOffOffset;
        private double _topSlopedSplitOffOffset;
        private double _bottomSlopedSplitOffOffset;
        /// <summary>
        /// Invalid marks a merge type that is not set yet; the PartMergeType getter may replace it
        /// on first read.
        /// </summary>
        private PartMergeType _partMergeType = PartMergeType.Invalid;

        public bool IncludeInnerKing { get; set; } = true;
        /// <summary>
        /// XmlIgnore members here and below hold view state that is not saved with the layout.
        /// </summary>
        [XmlIgnore]
        public bool VerticalSplitOptionsVisible { get; set; } = true;

        [XmlIgnore]
        public bool CompleateFirstSheetVisible { get; set; } = true;

        [XmlIgnore]
        public UiGroupCaption AttachToStudsUiGroup { get; set; } = new UiGroupCaption();

        [XmlIgnore]
        public UiGroupCaption AttachFreelyUiGroup { get; set; } = new UiGroupCaption();

        public UiGroupCaption VerticalUiGroup { get; set; }

        /// <summary>The caption of the layer's division profiles.</summary>
        [XmlIgnore]
        public string ProfileDisplayName { get; set; }


        /// <summary>
        /// Feeds the SplitVerticallyNearOpeningType derivation when no near-opening type was
        /// loaded.
        /// </summary>
        public bool SplitOnOpeningSide { get; set; }

        /// <summary>
        /// Both profiles start non-null with the same constructor arguments, so UpdateTypeInfo and
        /// the symbol lookups can dereference them before any profile is chosen.
        /// </summary>
        public SerializedType HorizontalDivisionProfile { get; set; } = new SerializedType(
            string.Empty, string.Empty, "-1", 0, 0, false);
        public SerializedType VerticalDivisionProfile { get; set; } = new SerializedType(
            string.Empty, string.Empty, "-1", 0, 0, false);

        [XmlIgnore]
        public List<SerializedType> AvailableDivisionProfiles { get; set; } = new List<SerializedType>();

        public HorizontalSheathingDirection HorizontalSheatingPlacementDirection { get; set; }
        [XmlIgnore]
        public bool FromStart { get; set; }
        /// <summary>
        /// Turning this on switches off IncludeInnerKing and AllignWithStuds, so the two
        /// stud-alignment modes are never both on after this setter. Clearing AllignWithStuds here
        /// does not loop back, because its setter receives false and acts only on true. The extra
        /// notifications refresh the flags derived from this value.
        /// </summary>
        public bool IncludeSecondaryStudSystemToPartSplitAsBlockCenter
        {
            get => _includeSecondaryStudSystemToPartSplitAsBlockCenter;
            set
            {
                _includeSecondaryStudSystemToPartSplitAsBlockCenter = value;
                if (_includeSecondaryStudSystemToPartSplitAsBlockCenter && IncludeInnerKing)
                {
                    IncludeInnerKing = false;
                    OnPropertyChanged(nameof(IncludeInnerKing));
                }

                if (AllignWithStuds & value)
                {
                    AllignWithStuds = false;                    
                }

                OnPropertyChanged();
                OnPropertyChanged(nameof(AlignWithStudsOrSecondaryStuds));
                OnPropertyChanged(nameof(SplitByParameterIsEnabled));
                OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
            }
        }

        public bool IncludeSecondaryStudSystemToPartSplitAsBlockCenterAsRequired { get; set; }
        /// <summary>
        /// Parallel and perpendicular are kept as complements. Example: setting this to false
        /// stores false, then sets PerpendicularToStudJoist to true. That setter finds Parallel
        /// already equal to !true and stops, so the mutual calls end after one hop.
        /// </summary>
        public bool ParallelToStudJoist
        {
            get => _parallelToStudJoist;
            set
            {
                _parallelToStudJoist = value;
                if (PerpendicularToStudJoist != !value)
                {
                    PerpendicularToStudJoist = !value;
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
                OnPropertyChanged(nameof(HorizontalDivisonOffsetIsEnabaled));
            }
        }

        /// <summary>
        /// Mirror of ParallelToStudJoist; the inequality check is what stops the two setters from
        /// calling each other without end.
        /// </summary>
        public bool PerpendicularToStudJoist
        {
            get => _perpendicularToStudJoist;
            set
            {
                _perpendicularToStudJoist = value;
                if (ParallelToStudJoist != !value)
                {
                    ParallelToStudJoist = !value;
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
                OnPropertyChanged(nameof(HorizontalDivisonOffsetIsEnabaled));
            }
        }

        public bool BuildInPlace { get; set; }

        /// <summary>
        /// Each flat getter below reads the matching row once OffsetsSettings has built it, and its
        /// backing field before that. Setters write only the backing field, so after the rows
        /// exist, an assignment does not change what the getter returns. A missing row yields the
        /// type's default, false or 0.
        /// </summary>
        public bool ApplyHorizontallyBottom
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.Bottom)
                .Select(x => x.ApplyHorizontally)
                .FirstOrDefault() : _applyHorizontallyBottom;
            set => _applyHorizontallyBottom = value;
        }

        public bool ApplyHorizontallyBottomSloped
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.SlopedBottom)
                    .Select(x => x.ApplyHorizontally)
                    .FirstOrDefault() : _applyHorizontallyBottomSloped;
            set => _applyHorizontallyBottomSloped = value;
        }

        public bool ApplyHorizontallyTop
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.Top)
                .Select(x => x.ApplyHorizontally)
                .FirstOrDefault() : _applyHorizontallyTop;
            set => _applyHorizontallyTop = value;
        }

        public bool ApplyHorizontallyTopSloped
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.SlopedTop)
                    .Select(x => x.ApplyHorizontally)
                    .FirstOrDefault() : _applyHorizontallyTopSloped;
            set => _applyHorizontallyTopSloped = value;
        }

        public double BottomOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.Bottom)
                .Select(x => x.LayerOffset)
                .FirstOrDefault() : _bottomOffset;
            set => _bottomOffset = value;
        }

        public double BottomMinimalOpeningWidth
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.Bottom)
                .Select(x => x.MinimalOpeningWidth)
                .FirstOrDefault() : _bottomMinimalOpeningWidth;
            set => _bottomMinimalOpeningWidth = value;
        }

        public double BottomSlopedOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.SlopedBottom)
                .Select(x => x.LayerOffset)
                .FirstOrDefault() : _bottomSlopedOffset;
            set=> _bottomSlopedOffset = value;
        }

        public double BottomSlopedMinimalOpeningWidth
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.SlopedBottom)
                .Select(x => x.MinimalOpeningWidth)
                .FirstOrDefault() : _bottomSlopedMinimalOpeningWidth;
            set => _bottomSlopedMinimalOpeningWidth = value;
        }

        public double TopOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.Top)
                .Select(x => x.LayerOffset)
                .FirstOrDefault() : _topOffset;
            set => _topOffset = value;
        }
        /// <summary>
        /// Start and End rows exist only in the split-part tool, so the value is projected to
        /// double? and a missing row falls back to _startOffset instead of 0. Example: outside that
        /// tool, with _startOffset = 12, the query finds no row, FirstOrDefault returns null, and
        /// the getter returns 12.
        /// </summary>
        public double StartOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.Start)
                .Select(x => (double?)x.LayerOffset)
                .FirstOrDefault() ?? _startOffset : _startOffset;
            set => _startOffset = value;
        }
        /// <summary>
        /// Same null-coalescing fallback as StartOffset, for the End row and _endOffset.
        /// </summary>
        public double EndOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.End)
                .Select(x => (double?)x.LayerOffset)
                .FirstOrDefault() ?? _endOffset : _endOffset;
            set => _endOffset = value;
        }

        public double TopMinimalOpeningWidth
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.Top)
                .Select(x => x.MinimalOpeningWidth)
                .FirstOrDefault() : _topMinimalOpeningWidth;
            set => _topMinimalOpeningWidth = value;
        }

        public double TopSlopedOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x=>x.Location == OffsetLocationVM.SlopedTop)
                .Select(x => x.LayerOffset)
                .FirstOrDefault() : _topSlopedOffset;
            set => _topSlopedOffset = value;
        }

        public double TopSlopedMinimalOpeningWidth
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.SlopedTop)
                .Select(x => x.MinimalOpeningWidth)
                .FirstOrDefault() : _topSlopedMinimalOpeningWidth;
            set => _topSlopedMinimalOpeningWidth = value;
        }

        /// <summary>
        /// Built lazily on first read. Every row is seeded from the flat properties while
        /// _offsetsSettings is still null, so they return the loaded backing values. The collection
        /// is assigned only afterwards, and from then on it is what the flat getters read. Rows are
        /// ordered bottom, top, sloped bottom, sloped top, then start and end when present.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<OffsetSettingVM> OffsetsSettings
        {
            get
            {
                if (_offsetsSettings is null)
                {
                    var bottom = new OffsetSettingVM
                    {
                        Location = OffsetLocationVM.Bottom,
                        LocationTitle = MultilangEnumerationConv.GetMultilanguageString(OffsetLocationVM.Bottom),
                        LayerOffset = BottomOffset,
                        ApplyHorizontally = ApplyHorizontallyBottom,
                        MinimalOpeningWidth = BottomMinimalOpeningWidth,
                        SplitOffset = BottomSplitOffOffset,
                        DoNotExcludeOffsetParts = DoNotExcludeSplitOffParts
                    };
                    var top = new OffsetSettingVM
                    {
                        Location = OffsetLocationVM.Top,
                        LocationTitle = MultilangEnumerationConv.GetMultilanguageString(OffsetLocationVM.Top),
                        LayerOffset = TopOffset,
                        ApplyHorizontally = ApplyHorizontallyTop,
                        MinimalOpeningWidth = TopMinimalOpeningWidth,
                        SplitOffset = TopSplitOffOffset,
                        DoNotExcludeOffsetParts = DoNotExcludeSplitOffParts
                    };
                    var slopedBottom = new OffsetSettingVM
                    {
                        Location = OffsetLocationVM.SlopedBottom,
                        LocationTitle = MultilangEnumerationConv.GetMultilanguageString(OffsetLocationVM.SlopedBottom),
                        LayerOffset = BottomSlopedOffset,
                        SplitOffset = BottomSlopedSplitOffOffset,
                        ApplyHorizontally = ApplyHorizontallyBottomSloped,
                        MinimalOpeningWidth = BottomSlopedMinimalOpeningWidth,
                        DoNotExcludeOffsetParts = DoNotExcludeSplitOffParts
                    };
                    var slopedTop = new OffsetSettingVM()
                    {
                        Location = OffsetLocationVM.SlopedTop,
                        LocationTitle =
                            MultilangEnumerationConv.GetMultilanguageString(OffsetLocationVM.SlopedTop),
                        LayerOffset = TopSlopedOffset,
                        SplitOffset = TopSlopedSplitOffOffset,
                        ApplyHorizontally = ApplyHorizontallyTopSloped,
                        MinimalOpeningWidth = TopSlopedMinimalOpeningWidth,
                        DoNotExcludeOffsetParts = DoNotExcludeSplitOffParts
                    };

                    // The four handlers copy DoNotExcludeOffsetParts from whichever row changed to
                    // the other three, so the four location rows share one value.
                    // DoNotExcludeSplitOffParts reads it from the bottom row. The Start and End
                    // rows are not linked.
                    bottom.PropertyChanged += (sender, args) =>
                    {
                        if (nameof(bottom.DoNotExcludeOffsetParts) == args.PropertyName)
                        {
                            top.DoNotExcludeOffsetParts = bottom.DoNotExcludeOffsetParts;
                            slopedBottom.DoNotExcludeOffsetParts = bottom.DoNotExcludeOffsetParts;
                            slopedTop.DoNotExcludeOffsetParts = bottom.DoNotExcludeOffsetParts;

                        }
                    };
                    top.PropertyChanged += (sender, args) =>
                    {
                        if (nameof(top.DoNotExcludeOffsetParts) == args.PropertyName)
                        {
                            bottom.DoNotExcludeOffsetParts = top.DoNotExcludeOffsetParts;
                            slopedBottom.DoNotExcludeOffsetParts = top.DoNotExcludeOffsetParts;
                            slopedTop.DoNotExcludeOffsetParts = top.DoNotExcludeOffsetParts;
                        }
                    };
                    slopedTop.PropertyChanged += (sender, args) =>
                    {
                        if (nameof(slopedTop.DoNotExcludeOffsetParts) == args.PropertyName)
                        {
                            top.DoNotExcludeOffsetParts = slopedTop.DoNotExcludeOffsetParts;
                            bottom.DoNotExcludeOffsetParts = slopedTop.DoNotExcludeOffsetParts;
                            slopedBottom.DoNotExcludeOffsetParts = slopedTop.DoNotExcludeOffsetParts;
                        }
                    };
                    slopedBottom.PropertyChanged += (sender, args) =>
                    {
                        if (nameof(slopedBottom.DoNotExcludeOffsetParts) == args.PropertyName)
                        {
                            top.DoNotExcludeOffsetParts = slopedBottom.DoNotExcludeOffsetParts;
                            bottom.DoNotExcludeOffsetParts = slopedBottom.DoNotExcludeOffsetParts;
                            slopedTop.DoNotExcludeOffsetParts = slopedBottom.DoNotExcludeOffsetParts;
                        }
                    };
                    _offsetsSettings = new ObservableCollection<OffsetSettingVM>
                    {
                        bottom,
                        top,
                        slopedBottom,
                        slopedTop
                    };

                    // In the split-part tool, the four rows get titles from other localization
                    // keys, and two rows are appended for Start and End. These carry only a layer
                    // offset: split offset and the exclusion flag are marked disabled, and
                    // ApplyHorizontally and MinimalOpeningWidth stay at their defaults.
                    if (SplitPartsConfigurationRepository.IsSplitPartTool)
                    {
                        var start = new OffsetSettingVM
                        {
                            Location = OffsetLocationVM.Start,
                            LocationTitle = MultilangEnumerationConv.GetMultilanguageString(OffsetLocationVM.Start),
                            LayerOffset = StartOffset,
                            DisableSplitOffset = true,
                            DisableDoNotExcludeOffsetParts = true
                        };
                        var end = new OffsetSettingVM
                        {
                            Location = OffsetLocationVM.End,
                            LocationTitle = MultilangEnumerationConv.GetMultilanguageString(OffsetLocationVM.End),
                            LayerOffset = EndOffset,
                            DisableSplitOffset = true,
                            DisableDoNotExcludeOffsetParts = true
                        };

                        bottom.LocationTitle = Localization.GetString("globalCaptionBottom");
                        top.LocationTitle = Localization.GetString("globalCaptionTop");
                        slopedBottom.LocationTitle = Localization.GetString("labelSlopedBottom");
                        slopedTop.LocationTitle = Localization.GetString("labelSlopedTop");
                        _offsetsSettings.Add(start);
                        _offsetsSettings.Add(end);
                    }
                }
                return _offsetsSettings;
            }
        }

        /// <summary>
        /// The handlers in OffsetsSettings keep all four location rows equal on this flag, so the
        /// bottom row stands for them.
        /// </summary>
        public bool DoNotExcludeSplitOffParts
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.Bottom)
                .Select(x => x.DoNotExcludeOffsetParts)
                .FirstOrDefault() : _doNotExcludeSplitOffParts;
            set => _doNotExcludeSplitOffParts = value;
        }

        public double BottomSplitOffOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.Bottom)
                .Select(x => x.SplitOffset)
                .FirstOrDefault() : _bottomSplitOffOffset;
            set => _bottomSplitOffOffset = value;
        }

        public double TopSplitOffOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.Top)
                .Select(x => x.SplitOffset)
                .FirstOrDefault() : _topSplitOffOffset;
            set => _topSplitOffOffset = value;
        }

        public double TopSlopedSplitOffOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.SlopedTop)
                .Select(x => x.SplitOffset)
                .FirstOrDefault() : _topSlopedSplitOffOffset;
            set => _topSlopedSplitOffOffset = value;
        }

        public double BottomSlopedSplitOffOffset
        {
            get => _offsetsSettings is { } a ? a
                .Where(x => x.Location == OffsetLocationVM.SlopedBottom)
                .Select(x => x.SplitOffset)
                .FirstOrDefault(): _bottomSlopedSplitOffOffset;
            set => _bottomSlopedSplitOffOffset = value;
        }

        /// <summary>
        /// Set to true by AllignWithStuds whenever alignment is switched on.
        /// </summary>
        public bool CompleateSheetsinFirstRow { get; set; }
        public double SecondRowOverlapDistance { get; set; }

        public bool TryToMergeParts
        {
            get => _tryToMergeParts; 
            set
            {
                _tryToMergeParts = value; 
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// When IsMigrationRequired reports that the stored value needs migration, the type is
        /// derived from TryToMergeParts as enum value 1 for true or 0 for false. The result is
        /// stored, so later reads return it directly.
        /// </summary>
        public PartMergeType PartMergeType
        {
            get
            {
                if (_partMergeType.IsMigrationRequired())
                {
                    _partMergeType = (PartMergeType)(TryToMergeParts? 1 : 0);
                }

                return _partMergeType;
            }
            set => _partMergeType = value;
        }

        public bool PartMergeVerticalFromEnd { get; set; }
        public bool PartMergeHorizontalFromEnd { get; set; }

        /// <summary>
        /// Switching alignment on also sets CompleateSheetsinFirstRow and switches
        /// IncludeSecondaryStudSystemToPartSplitAsBlockCenter off; switching it off changes
        /// neither. Example: with the secondary option on, setting this true stores true, then
        /// clears the secondary option. That setter sees false and so leaves AllignWithStuds alone.
        /// </summary>
        public bool AllignWithStuds
        {
            get => _allignWithStuds; 
            set
            {
                _allignWithStuds = value;
                if (value)
                {
                    CompleateSheetsinFirstRow = value;
                }

                if (IncludeSecondaryStudSystemToPartSplitAsBlockCenter & value)
                {
                    IncludeSecondaryStudSystemToPartSplitAsBlockCenter = false;
                }

                OnPropertyChanged(nameof(AllignWithStuds));
                OnPropertyChanged(nameof(AlignWithStudsOrSecondaryStuds));
                OnPropertyChanged(nameof(SplitByParameterIsEnabled));
            }
        }

        /// <summary>
        /// True when either stud-alignment mode is on; both of their setters raise its
        /// notification.
        /// </summary>
        [XmlIgnore]
        public bool AlignWithStudsOrSecondaryStuds=>AllignWithStuds || IncludeSecondaryStudSystemToPartSplitAsBlockCenter;

        public double Gap { get; set; }
        public double VerticalGap { get; set; }

        public bool SpecialStartEndSplitLines { get; set; }
        public bool SpecialStartEndSplitLinesEnd { get; set; }

        public bool VerticalSplitOnOpeningSide { get; set; }

        /// <summary>
        /// Filled only through ObsoleteHorizontalSplitOnOpeningSide when a loaded file has that
        /// element; it stays null otherwise.
        /// </summary>
        [XmlIgnore]
        public bool? HorizontalSplitOnOpeningSide { get; private set; }

        /// <summary>
        /// Serialization alias that reads the element named after the property above into it. The
        /// getter always returns null, so the value is taken in on load but this alias never
        /// reports it.
        /// </summary>
        [XmlElement(nameof(HorizontalSplitOnOpeningSide))]
        public bool? ObsoleteHorizontalSplitOnOpeningSide
        {
            get => null;
            set => HorizontalSplitOnOpeningSide = value;
        }

        public bool SplitBySteepedTopRidge { get; set; }
        public bool SplitBySteepedBottomRidge { get; set; }
        public bool IncludingPartsWithDifferentEdges { get; set; }

        /// <summary>
        /// Returns a loaded value unless it equals Invalid, the field's initial marker. Otherwise
        /// it derives OnOpeningSide if VerticalSplitOnOpeningSide or SplitOnOpeningSide is true,
        /// else None, and caches the result, so later changes to those flags no longer affect it. A
        /// value arrives from outside only through ObsoleteSplitVerticallyNearOpeningType.
        /// </summary>
        public SplitVerticalyNearOpeningType? SplitVerticallyNearOpeningType
        {
            get
            {
                if (_splitVerticalyNearOpeningType.GetValueOrDefault() != SplitVerticalyNearOpeningType.Invalid)
                {
                    return _splitVerticalyNearOpeningType;
                }

                _splitVerticalyNearOpeningType =
                    VerticalSplitOnOpeningSide || SplitOnOpeningSide
                        ? Model.SplitVerticalyNearOpeningType.OnOpeningSide
                        : GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model.SplitVerticalyNearOpeningType.None;
                return _splitVerticalyNearOpeningType;
            }
            
        }

        /// <summary>
        /// Load-only alias that writes the loaded element into _splitVerticalyNearOpeningType; its
        /// getter returns null.
        /// </summary>
        [XmlElement(nameof(SplitVerticalyNearOpeningType))]
        public GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model.SplitVerticalyNearOpeningType?
            ObsoleteSplitVerticallyNearOpeningType
        {
            get=>null;
            set=>_splitVerticalyNearOpeningType = value;
        }

        /// <summary>
        /// Same pattern as HorizontalSplitOnOpeningSide: only the alias below sets it, from the
        /// loaded element.
        /// </summary>
        [XmlIgnore] public double? MinimalWidthOfOpeningForSplit { get; private set; }

        [XmlElement(nameof(MinimalWidthOfOpeningForSplit))]
        public double? ObsoleteMinimalWidthOfOpeningForSplit
        {
            get => null;
            set => MinimalWidthOfOpeningForSplit = value;
        }

        /// <summary>
        /// Starts as Invalid so the getter above can tell that nothing was loaded and derive a
        /// value.
        /// </summary>
        private SplitVerticalyNearOpeningType? _splitVerticalyNearOpeningType = Model.SplitVerticalyNearOpeningType.Invalid;
        
        /// <summary>
        /// Raises the offset-enabled notifications because HorizontalDivisonOffsetIsEnabaled reads
        /// this value.
        /// </summary>
        public bool VerticalSplitByElementSplitParameter
        {
            get => _verticalSplitByElementSplitParameter;
            set
            {
                _verticalSplitByElementSplitParameter = value;
                OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
                OnPropertyChanged(nameof(HorizontalDivisonOffsetIsEnabaled));
            }
        }

        public VerticalPartSplitThroughOpeningType VerticalSplitThroughOpeningType { get; set; }

        public bool HorizontalSplitByElementSplitParameter { get; set; }

        [XmlIgnore]
        public bool PartsAreNotMerged => true;

        /// <summary>
        /// False only when the layer is perpendicular to the stud/joist and vertical split by
        /// element parameter is on; every other combination enables the horizontal offset.
        /// </summary>
        [XmlIgnore]
        public bool HorizontalDivisonOffsetIsEnabaled =>
            ParallelToStudJoist || !VerticalSplitByElementSplitParameter;

        /// <summary>
        /// The last clause is reached only when both alignment modes are off. So the whole
        /// expression reduces to: perpendicular, or either alignment mode, or no horizontal split
        /// by element parameter. Example: parallel, no alignment, and
        /// HorizontalSplitByElementSplitParameter true gives false.
        /// </summary>
        [XmlIgnore]
        public bool VerticalDivisonOffsetIsEnabaled =>
            PerpendicularToStudJoist || AllignWithStuds || IncludeSecondaryStudSystemToPartSplitAsBlockCenter || (!AllignWithStuds && !IncludeSecondaryStudSystemToPartSplitAsBlockCenter && !HorizontalSplitByElementSplitParameter);

        public bool VerticalDivisionProfileMirror { get; set; }
        public bool HorizontalDivisionProfileMirror { get; set; }
        public bool VerticalDivisionProfileAlongFlip { get; set; }
        public bool HorizontalDivisionProfileAlongFlip { get; set; }
        public bool CutPartsWithVerticalFrameElements { get; set; }
        public bool CutPartsWithHorizontalFrameElements { get; set; }

        /// <summary>
        /// Turning this on clears SplitInSingleRound. That setter then receives false and skips its
        /// clearing block, so the call does not come back here.
        /// </summary>
        public bool SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds
        {
            get => _splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds;
            set
            {
                _splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds = value;
                if (_splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds && SplitInSingleRound)
                {
                    SplitInSingleRound = false;
                }
                OnPropertyChanged(nameof(SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds));
            }
        }

        /// <summary>
        /// Turning single-round splitting on clears the by-parameter options and
        /// SimpleSplitInOneRound, and forces the through-opening type to Throughout. Each nested
        /// setter receives false or a plain value and does not call back into this one. Turning it
        /// off changes nothing else.
        /// </summary>
        public bool SplitInSingleRound
        {
            get => _splitInSingleRound;
            set
            {
                _splitInSingleRound = value;
                if (_splitInSingleRound)
                {
                    if (SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
                    {
                        SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds = false;
                    }

                    if (HorizontalSplitByElementSplitParameter)
                    {
                        HorizontalSplitByElementSplitParameter = false;
                    }

                    if (VerticalSplitByElementSplitParameter)
                    {
                        VerticalSplitByElementSplitParameter = false;
                    }

                    if (VerticalSplitThroughOpeningType != VerticalPartSplitThroughOpeningType.Throughout)
                    {
                        VerticalSplitThroughOpeningType = VerticalPartSplitThroughOpeningType.Throughout;
                    }

                    if (SimpleSplitInOneRound)
                    {
                        SimpleSplitInOneRound = false;
                    }
                }
                OnPropertyChanged(nameof(SplitInSingleRound));
                OnPropertyChanged(nameof(SplitByParameterIsEnabled));
            }
        }

        public bool _simpleSplitInOneRound;
        /// <summary>
        /// The two one-round modes exclude each other. Turning this on sets SplitInSingleRound to
        /// false, which takes that setter's no-op branch. Merging is offered only while this is
        /// off.
        /// </summary>
        public bool SimpleSplitInOneRound
        {
            get => _simpleSplitInOneRound; 
            set
            {
                _simpleSplitInOneRound = value;
                if (_simpleSplitInOneRound)
                {
                    SplitInSingleRound = false;
                }
                OnPropertyChanged(nameof(SimpleSplitInOneRound));
                OnPropertyChanged(nameof(IsMergeEnabled));
            }
        }

        [XmlIgnore] public bool IsMergeEnabled => !SimpleSplitInOneRound;

        public bool ApplyDivisionProfileFromSplitStud
        {
            get => _applyDivisionProfileFromSplitStud;
            set
            {
                _applyDivisionProfileFromSplitStud = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Enabled when either stud-alignment mode or single-round splitting is on; the setters of
        /// those three options raise its notification.
        /// </summary>
        [XmlIgnore]
        public bool SplitByParameterIsEnabled => AllignWithStuds || IncludeSecondaryStudSystemToPartSplitAsBlockCenter || SplitInSingleRound;
        public double DivisionOffset { get; set; }
        public double HorizontalDivisionOffset { get; set; }


        public double FirstSheetMaxWidth { get; set; }
        /// <summary>
        /// Refreshes the stored info of both division profiles from the given document. A null
        /// document does nothing, and any exception is swallowed, so a failure after the horizontal
        /// call leaves only that profile refreshed.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                if (doc is null)
                {
                    return;
                }

                HorizontalDivisionProfile.UpdateTypeInfo(doc, true, false);
                VerticalDivisionProfile.UpdateTypeInfo(doc, true, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up the horizontal profile's type by its TypeUID in GLOBAL_SETTINGS.DocumentStatic,
        /// not in a passed document. The result is null when the lookup throws or the element is
        /// not a FamilySymbol.
        /// </summary>
        public FamilySymbol GetHorizontalDivisionSymbol()
        {
            try
            {
                return CollectorUtils.GetElement(GLOBAL_SETTINGS.DocumentStatic, HorizontalDivisionProfile.TypeUID) as FamilySymbol;
            }
            catch
            {
            }

            return null;
        }
        /// <summary>
        /// Same lookup as GetHorizontalDivisionSymbol, for the vertical profile.
        /// </summary>
        public FamilySymbol GetVerticalDivisionSymbol()
        {
            try
            {
                return CollectorUtils.GetElement(GLOBAL_SETTINGS.DocumentStatic, VerticalDivisionProfile.TypeUID) as FamilySymbol;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares the division profiles, the offsets
        /// collection and the UI groups, so editing a row through either object shows in both.
        /// </summary>
        public SheathingLayout Clone() => (SheathingLayout) MemberwiseClone();

        /// <summary>
        /// Shallow copy with both gaps zeroed. The gaps are doubles, so the original keeps its
        /// values while its reference members stay shared with the copy.
        /// </summary>
        public SheathingLayout GetModifiedSheathingLayoutForMerger()
        {
            var sheathingLayout = (SheathingLayout) MemberwiseClone();
            sheathingLayout.Gap = 0;
            sheathingLayout.VerticalGap = 0;
           
            return sheathingLayout;
        }
    }
}
