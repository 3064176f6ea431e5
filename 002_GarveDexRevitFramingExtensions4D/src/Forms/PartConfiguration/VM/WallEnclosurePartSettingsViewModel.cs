using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.Utilities;
using GarveDex.Utilities.NumericalUtils;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    using Utils = GarveDex.Revit.FramingExtensions4D.Classes.Utils;

    public class FreeEndConnectionSet
    {
        public FreeEndConnectionSet()
        {

        }
        /// <summary>
        /// This view model is just for the UI purposes it encapsulates both S2 and S1 inner and outer layers.
        /// </summary>
        [XmlIgnore]
        public CornerConnectionSettingsVm FreeEndConnectionInnerSheathingSettingsVm { get; set; }

        /// <summary>
        /// This view model is just for the UI purposes it encapsulates both S2 and S1 inner and outer layers.
        /// </summary>
        [XmlIgnore]
        public CornerConnectionSettingsVm FreeEndConnectionOuterSheathingSettingsVm { get; set; }
        [XmlElement("FreeEndConnectionSheatingSettings")]
        public CornerConnectionSettings FreeEndStartConnectionSheathingSettings { get; set; } = new CornerConnectionSettings();

        [XmlElement("FreeEndEndConnectionSheatingSettings")]
        public CornerConnectionSettings FreeEndEndConnectionSheathingSettings { get; set; } = new CornerConnectionSettings();

        /// <summary>
        /// When graph is under seleceted corner connection is used to substitute free end connection for part. 
        /// </summary>
        [XmlElement("StartEndConnectionInnerSheatingSettings")]
        public CornerConnectionSettings StartEndConnectionInnerSheathingSettings { get; set; } = new CornerConnectionSettings();
        /// <summary>
        /// When graph is under seleceted corner connection is used to substitute free end connection for part. 
        /// </summary>
        [XmlElement("StartEndConnectionOuterSheatingSettings")]
        public CornerConnectionSettings StartEndConnectionOuterSheathingSettings { get; set; } = new CornerConnectionSettings();

        /// <summary>
        /// Init displayAttirbutes a view model properties
        /// </summary>
        public void InitDisplayAttributes()
        {
            var firstInnerLayer = Localization.GetString("globalCaptionFirstInnerLayer");
            var firstOuterLayer = Localization.GetString("globalCaptionFirstOuterLayer");
            var secondInnerLayer = Localization.GetString("globalCaptionSecondInnerLayer");
            var secondOuterLayer = Localization.GetString("globalCaptionSecondOuterLayer");
            var startConn = Utils.FramingLocalizationUtils.GetString("globalCaptionStartConnection");
            var endConn = Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection");
            var freeStartConn = Utils.FramingLocalizationUtils.GetString("globalCaptionFreeStartConnection");
            var freeEndConn = Utils.FramingLocalizationUtils.GetString("globalCaptionFreeEndConnection");

            StartEndConnectionInnerSheathingSettings.InitDisplayAttributes(false, true, 0);
            StartEndConnectionInnerSheathingSettings.LConnectionFirstLayerSettings.DisplayName = startConn;
            StartEndConnectionInnerSheathingSettings.LConnectionSecondLayerSettings.DisplayName = startConn;
            StartEndConnectionInnerSheathingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            StartEndConnectionInnerSheathingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";
            StartEndConnectionInnerSheathingSettings.ButtConnectionFirstLayerSettings.DisplayName = endConn;
            StartEndConnectionInnerSheathingSettings.ButtConnectionSecondLayerSettings.DisplayName = endConn;
            StartEndConnectionInnerSheathingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            StartEndConnectionInnerSheathingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";

            StartEndConnectionOuterSheathingSettings.InitDisplayAttributes(false, false, 0);
            StartEndConnectionOuterSheathingSettings.LConnectionFirstLayerSettings.DisplayName = startConn;
            StartEndConnectionOuterSheathingSettings.LConnectionSecondLayerSettings.DisplayName = startConn;
            StartEndConnectionOuterSheathingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            StartEndConnectionOuterSheathingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";
            StartEndConnectionOuterSheathingSettings.ButtConnectionFirstLayerSettings.DisplayName = endConn;
            StartEndConnectionOuterSheathingSettings.ButtConnectionSecondLayerSettings.DisplayName = endConn;
            StartEndConnectionOuterSheathingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            StartEndConnectionOuterSheathingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";

            FreeEndStartConnectionSheathingSettings.InitDisplayAttributes(false, true, 0);
            FreeEndEndConnectionSheathingSettings.InitDisplayAttributes(false, false, 0);

            FreeEndStartConnectionSheathingSettings.LConnectionFirstLayerSettings.DisplayName = freeStartConn;
            FreeEndStartConnectionSheathingSettings.LConnectionSecondLayerSettings.DisplayName = freeStartConn;

            FreeEndStartConnectionSheathingSettings.LConnectionFirstLayerSettings.LayerDisplayName = firstInnerLayer;
            FreeEndStartConnectionSheathingSettings.LConnectionSecondLayerSettings.LayerDisplayName = secondInnerLayer;

            FreeEndStartConnectionSheathingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            FreeEndStartConnectionSheathingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";

            FreeEndEndConnectionSheathingSettings.LConnectionFirstLayerSettings.DisplayName = freeEndConn;
            FreeEndEndConnectionSheathingSettings.LConnectionSecondLayerSettings.DisplayName = freeEndConn;

            FreeEndEndConnectionSheathingSettings.LConnectionFirstLayerSettings.LayerDisplayName = firstInnerLayer;
            FreeEndEndConnectionSheathingSettings.LConnectionSecondLayerSettings.LayerDisplayName = secondInnerLayer;

            FreeEndEndConnectionSheathingSettings.LConnectionFirstLayerSettings.DisplayImage = "E1";
            FreeEndEndConnectionSheathingSettings.LConnectionSecondLayerSettings.DisplayImage = "E2";

            FreeEndConnectionInnerSheathingSettingsVm = new CornerConnectionSettingsVm(FreeEndStartConnectionSheathingSettings, FreeEndEndConnectionSheathingSettings, true);

            FreeEndStartConnectionSheathingSettings.ButtConnectionFirstLayerSettings.DisplayName = freeStartConn;
            FreeEndStartConnectionSheathingSettings.ButtConnectionSecondLayerSettings.DisplayName = freeStartConn;

            FreeEndStartConnectionSheathingSettings.ButtConnectionFirstLayerSettings.LayerDisplayName = firstOuterLayer;
            FreeEndStartConnectionSheathingSettings.ButtConnectionSecondLayerSettings.LayerDisplayName = secondOuterLayer;

            FreeEndStartConnectionSheathingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "S1";
            FreeEndStartConnectionSheathingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "S2";

            FreeEndEndConnectionSheathingSettings.ButtConnectionFirstLayerSettings.DisplayName = freeEndConn;
            FreeEndEndConnectionSheathingSettings.ButtConnectionSecondLayerSettings.DisplayName = freeEndConn;

            FreeEndEndConnectionSheathingSettings.ButtConnectionFirstLayerSettings.LayerDisplayName = firstOuterLayer;
            FreeEndEndConnectionSheathingSettings.ButtConnectionSecondLayerSettings.LayerDisplayName = secondOuterLayer;

            FreeEndEndConnectionSheathingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            FreeEndEndConnectionSheathingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";

            FreeEndConnectionOuterSheathingSettingsVm = new CornerConnectionSettingsVm(FreeEndStartConnectionSheathingSettings, FreeEndEndConnectionSheathingSettings, false);
        }
    }

    /// <summary>
    /// This VM is insted of adding the <see cref="CornerConnectionSettings"/> directly to the <see cref="WallEnclosureSheathingPartSettings"/>.
    /// The UI requires a seperate settings for the inner and outer layer it makes it more elegent to seperate this into two view models, as it is 
    /// quite sensibe to have both two layers sperated by TCornerLayerVm.
    /// This approach helps us to make a view model independent to the serialization, whenever the view requires now changes needs to be made to 
    /// the seriadization object. The UI level of hiding and showing PartConnectionSettings can be controlled with the view model, which is directly 
    /// used by the UI.
    /// In next release of the software this view model class can be splitted even more so the UI view model is responsible to indivielly handle
    /// the first and second layer connections, rather than handling both of theme as in the conserse of startEndConnection. 
    /// </summary>
    public class CornerConnectionSettingsVm
    {
        /// <summary>
        /// These settings belongs to the start connection <see cref="WallEnclosureSheathingPartSettings.Layer2FreeConnectionSettings"/>
        /// </summary>
        private readonly CornerConnectionSettings _startSettings;
        /// <summary>
        /// These settings belongs to the end connection <see cref="WallEnclosureSheathingPartSettings.Layer1FreeConnectionSettings"/> 
        /// </summary>
        private readonly CornerConnectionSettings _endSettings;
        private readonly bool _isInnerLayer;

        public CornerConnectionSettingsVm(CornerConnectionSettings startSettings, CornerConnectionSettings endSettings, bool isInnerLayer)
        {
            _startSettings = startSettings;
            _endSettings = endSettings;
            _isInnerLayer = isInnerLayer;
        }
        /// <summary>
        /// When the user checks check box of this settings section to split items this settings is used to split a start connected part.
        /// </summary>
        /// <remarks>Used a list, the UC control which uses this is a list.</remarks>
        public List<PartConnectionSettings> LConnectionFirstLayerSettingsVm => _isInnerLayer ? new List<PartConnectionSettings> { _startSettings.LConnectionFirstLayerSettings } : new List<PartConnectionSettings> { _startSettings.ButtConnectionFirstLayerSettings };
        /// <summary>
        /// When the user checks check box of this settings section to split items this settings is used to split a end connected part.
        /// </summary>
        /// <remarks>Used a list, the UC control which uses this is a list.</remarks>
        public List<PartConnectionSettings> ButtConnectionFirstLayerSettingsVm => _isInnerLayer ? new List<PartConnectionSettings> { _endSettings.LConnectionFirstLayerSettings } : new List<PartConnectionSettings> { _endSettings.ButtConnectionFirstLayerSettings };
        /// <summary>
        /// When the user checks check box of this settings section to split items this settings is used to split a start connected part.
        /// </summary>
        /// <remarks>Used a list, the UC control which uses this is a list.</remarks>
        public List<PartConnectionSettings> LConnectionSecondLayerSettingsVm => _isInnerLayer ? new List<PartConnectionSettings> { _startSettings.LConnectionSecondLayerSettings } : new List<PartConnectionSettings> { _startSettings.ButtConnectionSecondLayerSettings };
        /// <summary>
        /// When the user checks check box of this settings section to split items this settings is used to split a end connected part.
        /// </summary>
        /// <remarks>Used a list, the UC control which uses this is a list.</remarks>
        public List<PartConnectionSettings> ButtConnectionSecondLayerSettingsVm => _isInnerLayer ? new List<PartConnectionSettings> { _endSettings.LConnectionSecondLayerSettings } : new List<PartConnectionSettings> { _endSettings.ButtConnectionSecondLayerSettings };

        public bool IsFirstLayerVisible => LConnectionFirstLayerSettingsVm?[0]?.IsVisible ?? ButtConnectionFirstLayerSettingsVm?[0]?.IsVisible ?? true;
        public bool IsSecondLayerVisible => LConnectionSecondLayerSettingsVm?[0]?.IsVisible ?? ButtConnectionSecondLayerSettingsVm?[0]?.IsVisible ?? true;
    }
    public class PartConnectionSettings : UiGroupCaption
    {
        public PartConnectionSettings()
        {

        }
        /// <summary>
        /// Name shown on the user interface (Same as translate key)
        /// </summary>
        [XmlIgnore]
        public string DisplayName { get; set; } = "";
        /// <summary>
        /// Name shown on the user interface for group item header. (Same as translate key)
        /// </summary>
        [XmlIgnore]
        public string LayerDisplayName { get; set; } = "";

        /// <summary>
        /// Over lap direction parts over perpindicular connected part. Length is mesured from part center to end. If -1 is used
        /// it covers the connected part. 
        /// </summary>
        public double PartExtension { get; set; }

        private int _splitAtStudPossition;
        /// <summary>
        /// Splits part at end, called from <see cref="FramingCreatePartUtil.GetSplitEndLocations"/>. Split location 
        /// is calculated using relative direction of part to its perpindicular connected part; <see cref="Wall.FlipFactor"/>,
        /// <see cref="CreatePartAttributes.Wall"/>, <see cref="Part.PartDirection"/> and start and end of studs 
        /// <see cref="CreatePartAttributes.PartBoundaryStart"/> and .<see cref="CreatePartAttributes.PartBoundaryEnd"/>
        /// </summary>
        public int SplitAtStudPossition
        {
            get
            {
                return _splitAtStudPossition;
            }
            set
            {
                _splitAtStudPossition = value;

                OnPropertyChanged(nameof(IsSplitWithOffsetFromEndEnabled));
            }
        }
        /// <summary>
        /// Gap from perpindicular connected part. Called to get gap before getting finding part bounary, relavant values are returned from 
        /// <see cref="CreatePartAttributes.PartBoundaryStart"/> and <see cref="CreatePartAttributes.PartBoundaryEnd"/>.Used insectesPartTypePlacementRefGeometry.Edges of perpindicular part 
        /// and its end point to define the boundary of part shape. In original shape this is translated to be -ve g for start and +ve g2 for end. 
        /// Same technique is used for multiple gap values to. 
        /// </summary>
        public double Gap { get; set; }

        /// <summary>
        /// used to build part, or leave the part as defined to use for IFC. 
        /// </summary>
        public bool BuildInPlace { get; set; }

        /// <summary>
        /// connect to wall joints to app build parts, by matching the wall width or doing a cut in the joint wall.
        /// </summary>
        public bool ConnectToLinkedWall { get; set; }

        /// <summary>
        /// Excluded from creating part. 
        /// </summary>
        public bool Excluded { get; set; }

        /// <summary>
        /// Split part at free end where the connection type is two wall End. this distance is used to add the segment to the parts lenght. 
        /// </summary>
        public double SplitWithOffsetFromEnd { get; set; }

        /// <summary>
        /// True if no value is set in <see cref="SplitAtStudPossition"/> i.e is sero. If visble is enabled part connection settings is 
        /// based on two wall end join, hence this control shows the user seperate controll for any predefined studs locations the user
        /// wants to split a studs. <see cref="SplitWithOffsetFromEnd"/>.
        /// </summary>
        public bool IsSplitWithOffsetFromEndEnabled => HasPreDefinedSplitPositionByStudNumber() == false;

        /// <summary>
        /// Wether a stud number is specific to split the start or end of studs. 
        /// </summary>
        public bool HasPreDefinedSplitPositionByStudNumberOrOffset()
        {
            return HasPreDefinedSplitPositionByStudNumber() || HasPreDefinedSplitPositionWithOffsetFromEnd();
        }
        /// <summary>
        /// Wether a stud number is specific to split the start or end of studs. 
        /// </summary>
        public bool HasPreDefinedSplitPositionByStudNumber()
        {
            return SplitAtStudPossition != 0;
        }
        /// <summary>
        /// Wether a stud number is specific to split the start or end of studs. 
        /// </summary>
        public bool HasPreDefinedSplitPositionWithOffsetFromEnd()
        {
            return HasPreDefinedSplitPositionByStudNumber() == false && SplitWithOffsetFromEnd.IsMoreAndNotEqual(0);
        }
    }

    public class SingleLayerCornerConnectionSettings : BindableBase
    {
        public SingleLayerCornerConnectionSettings()
        {

        }
        public PartConnectionSettings LConnectionLayerSettings { get; set; } = new PartConnectionSettings();
        public PartConnectionSettings ButtConnectionLayerSettings { get; set; } = new PartConnectionSettings();
        [XmlIgnore]
        public List<PartConnectionSettings> LConnectionLayerSettingsVm => new List<PartConnectionSettings> { LConnectionLayerSettings };
        [XmlIgnore]
        public List<PartConnectionSettings> ButtConnectionLayerSettingsVm => new List<PartConnectionSettings> { ButtConnectionLayerSettings };
        [XmlIgnore]
        public bool IsFirstConnectionVisible => LConnectionLayerSettings.IsVisible;
        [XmlIgnore]
        public bool IsSecondConnectionVisible => ButtConnectionLayerSettings.IsVisible;
        [XmlIgnore]
        public string FamilyTypeTabLabel { get; set; } = string.Empty;
        /// <summary>
        /// Wall types to that this record will apply to. Each new record i.e the user shows more host items
        /// will be added to this filter. Host tab item needs to be selected before clicking on add new.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<WallTypeFilterItem> FilterItems { get; set; } = new ObservableCollectionEx<WallTypeFilterItem>();

        public List<WallTypeFilterItem> SelectedWallTypeItems { get; set; } = new List<WallTypeFilterItem>();

        public bool IsDefaultType { get; set; }

        public void InitDisplayAttributes(bool isVJoin, int tabIndex)
        {
            ButtConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWall");
            ButtConnectionLayerSettings.DisplayImage = "B1";
            ButtConnectionLayerSettings.DisplayImageSecondary = "";

            LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionLConnectedWall");
            LConnectionLayerSettings.DisplayImage = "L1";
            LConnectionLayerSettings.DisplayImageSecondary = "";
            if (isVJoin)
            {
                LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionVConnectedWall");
            }
            if (tabIndex == 0)
            {
                FamilyTypeTabLabel = Localization.GetString("globalCaptionDefaultType");
                return;
            }
            var romanIndex = NumberUtils.IntegerToRoman(tabIndex);
            var hostTitle = Utils.FramingLocalizationUtils.GetString("globalCaptionFrameHostType");

            FamilyTypeTabLabel = $"{hostTitle} - {romanIndex}";
        }

        public void InitViewModel(bool isVJoin, int tabIndex, List<HostObjAttributesInfoExtended> wallTypes)
        {
            InitDisplayAttributes(isVJoin, tabIndex);

            var defaultItems = wallTypes.Select(x => new WallTypeFilterItem
            {
                Guid = x.Guid,
                SourceWallType = x,
                FamilyAndTypeName = x.FamilyAndTypeName
            });

            FilterItems.Clear();

            foreach (var item in defaultItems)
            {
                item.IsSelected = SelectedWallTypeItems.Any(x => x.Guid == item.Guid);
                FilterItems.Add(item);
            }
        }
        public RelayCommand WallTypeFilterItemSelectedCommand => new RelayCommand<WallTypeFilterItem>(AddOrRemoveWallTypeItem);

        private void AddOrRemoveWallTypeItem(WallTypeFilterItem item)
        {
            if (item is null || string.IsNullOrWhiteSpace(item.Guid))
                return;

            var currItemPossition = SelectedWallTypeItems.FindIndex(x => x.Guid == item.Guid);
            if (item.IsSelected)
            {
                if (currItemPossition is -1)
                    SelectedWallTypeItems.Add(item);
                return;
            }
            if (currItemPossition is not -1)
                SelectedWallTypeItems.RemoveAt(currItemPossition);
        }
        /// <summary>
        /// Valid for Frame Links only; Host Tab Controller interface
        /// </summary>
        internal PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool getButtConnected)
        {
            return getButtConnected ? ButtConnectionLayerSettings : LConnectionLayerSettings;
        }
    }

    public class SingleLayerFreeEndConnectionSet
    {
        [XmlElement("FreeEndConnectionSheatingSettings")]
        public PartConnectionSettings FreeEndStartConnectionSheathingSettings { get; set; } = new PartConnectionSettings();

        [XmlElement("FreeEndEndConnectionSheatingSettings")]
        public PartConnectionSettings FreeEndEndConnectionSheathingSettings { get; set; } = new PartConnectionSettings();

        /// <summary>
        /// When graph is under seleceted corner connection is used to substitute free end connection for part. 
        /// </summary>
        [XmlElement("StartEndConnectionSheatingSettings")]
        public SingleLayerCornerConnectionSettings StartEndConnectionSheathingSettings { get; set; } = new SingleLayerCornerConnectionSettings();
        
        [XmlIgnore]
        public SingleLayerFreeEndConnectionVm FreeEndSettingsVm { get; set; }
        public SingleLayerFreeEndConnectionSet()
        {

        }
        /// <summary>
        /// Init displayAttirbutes a view model properties
        /// </summary>
        public void InitDisplayAttributes()
        {
            StartEndConnectionSheathingSettings.InitDisplayAttributes(false, 0);
            StartEndConnectionSheathingSettings.LConnectionLayerSettings.DisplayName = Utils.FramingLocalizationUtils.GetString("globalCaptionStartConnection");
            StartEndConnectionSheathingSettings.LConnectionLayerSettings.DisplayImage = "S1";
            StartEndConnectionSheathingSettings.ButtConnectionLayerSettings.DisplayName = Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection");
            StartEndConnectionSheathingSettings.ButtConnectionLayerSettings.DisplayImage = "E1";

            StartEndConnectionSheathingSettings.LConnectionLayerSettings.DisplayName = Utils.FramingLocalizationUtils.GetString("globalCaptionStartConnection");
            StartEndConnectionSheathingSettings.LConnectionLayerSettings.DisplayImage = "S1";
            StartEndConnectionSheathingSettings.ButtConnectionLayerSettings.DisplayName = Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection");
            StartEndConnectionSheathingSettings.ButtConnectionLayerSettings.DisplayImage = "E1";

            FreeEndStartConnectionSheathingSettings.DisplayName = Utils.FramingLocalizationUtils.GetString("globalCaptionStartConnection");
            FreeEndStartConnectionSheathingSettings.DisplayImage = "I1";

            FreeEndEndConnectionSheathingSettings.DisplayName = Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection");
            FreeEndEndConnectionSheathingSettings.DisplayImage = "I2";

            FreeEndSettingsVm = new SingleLayerFreeEndConnectionVm(FreeEndStartConnectionSheathingSettings, FreeEndEndConnectionSheathingSettings);
        }
    }

    public class SingleLayerFreeEndConnectionVm
    {
        private readonly PartConnectionSettings _freeEndStartSettings;
        private readonly PartConnectionSettings _freeEndEndSettings;

        public SingleLayerFreeEndConnectionVm(PartConnectionSettings freeEndStartSettings, PartConnectionSettings freeEndEndSettings)
        {
            _freeEndStartSettings = freeEndStartSettings;
            _freeEndEndSettings = freeEndEndSettings;
        }

        public List<PartConnectionSettings> FreeEndStartConnectionSheathingSettingsVm => new List<PartConnectionSettings> { _freeEndStartSettings };
        public List<PartConnectionSettings> FreeEndEndConnectionSheathingSettingsVm => new List<PartConnectionSettings> { _freeEndEndSettings };
        public bool IsFreeEndStartSettingsVisible => FreeEndStartConnectionSheathingSettingsVm?[0]?.IsVisible ?? true;
        public bool IsFreeEndEndSettingsVisible => FreeEndEndConnectionSheathingSettingsVm?[0]?.IsVisible ?? true;
    }
}
