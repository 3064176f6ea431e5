/*
 * One settings tab for a corner case: four connection settings (L or butt connection, first or
 * second layer), the wall types this tab applies to, and whether it is the default tab.
 * InitDisplayAttributes sets localized captions and image keys. InitViewModel also rebuilds the
 * filter list and checks the wall types already saved as selected. The selection command keeps
 * SelectedWallTypeItems in step with user toggles, and GetSettings chooses one of the four
 * settings for a join. Members marked XmlIgnore are rebuilt at runtime rather than stored.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System.Xml.Serialization;
using GarveDex.Utilities.NumericalUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using Ac.Mui;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class CornerConnectionSettings : BindableBase
    {
        public PartConnectionSettings LConnectionFirstLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings LConnectionSecondLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings ButtConnectionFirstLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings ButtConnectionSecondLayerSettings { get; set; } = new PartConnectionSettings();

        [XmlIgnore]
        public string FamilyTypeTabLabel { get; set; } = string.Empty;

        /// <summary>
        /// Each get builds a new one-element list, giving a collection-bound control the single
        /// settings object.
        /// </summary>
        [XmlIgnore]
        public List<PartConnectionSettings> LConnectionFirstLayerSettingsVm =>
            new List<PartConnectionSettings>() { LConnectionFirstLayerSettings };

        [XmlIgnore]
        public ObservableCollectionEx<WallTypeFilterItem> FilterItems { get; set; } =
            new ObservableCollectionEx<WallTypeFilterItem>();

        /// <summary>
        /// Persisted selection, matched against filter items and lookups by Guid only.
        /// </summary>
        public List<WallTypeFilterItem> SelectedWallTypeItems { get; set; } = new List<WallTypeFilterItem>();

        [XmlIgnore]
        public List<PartConnectionSettings> LConnectionSecondLayerSettingsVm =>
            new List<PartConnectionSettings>() { LConnectionSecondLayerSettings };

        [XmlIgnore]
        public List<PartConnectionSettings> ButtConnectionFirstLayerSettingsVm =>
            new List<PartConnectionSettings>() { ButtConnectionFirstLayerSettings };

        [XmlIgnore]
        public List<PartConnectionSettings> ButtConnectionSecondLayerSettingsVm =>
            new List<PartConnectionSettings>() { ButtConnectionSecondLayerSettings };

        /// <summary>
        /// A layer counts as visible when either its L or its butt connection settings are visible.
        /// </summary>
        [XmlIgnore]
        public bool IsFirstLayerVisible => LConnectionFirstLayerSettings.IsVisible ||
                                           ButtConnectionFirstLayerSettings.IsVisible;

        [XmlIgnore]
        public bool IsSecondLayerVisible => LConnectionSecondLayerSettings.IsVisible ||
                                            ButtConnectionSecondLayerSettings.IsVisible;

        public bool IsDefaultType { get; set; }

        /// <summary>
        /// Tab 0 gets the default-type caption. Any other index gets the frame-host-type caption, a
        /// hyphen and NumberUtils.IntegerToRoman of the index; for example, index 3 gives the
        /// caption followed by " - " and IntegerToRoman(3).
        /// </summary>
        public void InitDisplayAttributes(bool isVConnection, bool isInnerLayer, int tabIndex)
        {
            var innerLayerLocalizedString = Localization.GetString("globalCaptionFirstInnerLayer");
            var outerLayerLocalizedString = Localization.GetString("globalCaptionFirstOuterLayer");
            var secondInnerLayerLocalizedString = Localization.GetString("globalCaptionSecondInnerLayer");
            var secondOuterLayerLocalizedString = Localization.GetString("globalCaptionSecondOuterLayer");

            var buttConnectionLocalizedString = Localization.GetString("globalCaptionButtConnectedWall");
            var lConnectionLocalizedString = Localization.GetString("globalCaptionLConnectedWall");
            var vConnectionLocalizedString = Localization.GetString("globalCaptionVConnectedWall");

            if (tabIndex == 0)
            {
                FamilyTypeTabLabel = Localization.GetString("globalCaptionDefaultType");
            }
            else
            {
                var tabIndexAsRoman = NumberUtils.IntegerToRoman(tabIndex);
                var type =
                    GarveDex.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "globalCaptionFrameHostType");
                FamilyTypeTabLabel = $"{type} - {tabIndexAsRoman}";
            }

            // Image keys encode connection and layer (B1, B2, L1, L2), and the secondary image is
            // cleared for all four.
            ButtConnectionFirstLayerSettings.DisplayName = buttConnectionLocalizedString;
            ButtConnectionFirstLayerSettings.LayerDisplayName = isInnerLayer ? innerLayerLocalizedString : outerLayerLocalizedString;
            ButtConnectionFirstLayerSettings.DisplayImage = "B1";
            ButtConnectionFirstLayerSettings.DisplayImageSecondary = "";

            ButtConnectionSecondLayerSettings.DisplayName = buttConnectionLocalizedString;
            ButtConnectionSecondLayerSettings.LayerDisplayName = isInnerLayer ? secondInnerLayerLocalizedString : secondOuterLayerLocalizedString;
            ButtConnectionSecondLayerSettings.DisplayImage = "B2";
            ButtConnectionSecondLayerSettings.DisplayImageSecondary = "";

            LConnectionFirstLayerSettings.DisplayName = lConnectionLocalizedString;
            LConnectionFirstLayerSettings.LayerDisplayName = isInnerLayer ? innerLayerLocalizedString : outerLayerLocalizedString;
            LConnectionFirstLayerSettings.DisplayImage = "L1";
            LConnectionFirstLayerSettings.DisplayImageSecondary = "";

            // For V connections the L-connection caption set just above is overwritten, and the
            // same is done for the second layer below.
            if (isVConnection)
            {
                LConnectionFirstLayerSettings.DisplayName = vConnectionLocalizedString;
            }

            LConnectionSecondLayerSettings.DisplayName = lConnectionLocalizedString;
            LConnectionSecondLayerSettings.LayerDisplayName = isInnerLayer ? secondInnerLayerLocalizedString : secondOuterLayerLocalizedString;
            LConnectionSecondLayerSettings.DisplayImage = "L2";
            LConnectionSecondLayerSettings.DisplayImageSecondary = "";

            if (isVConnection)
            {
                LConnectionSecondLayerSettings.DisplayName = vConnectionLocalizedString;
            }
        }

        /// <summary>
        /// Display attributes come first, then the filter list is rebuilt from the given wall types
        /// instead of being appended to.
        /// </summary>
        public void InitViewModel(bool isVConnection, bool isInnerLayer, int tabIndex, List<Ac.Revit.Framing4D.UI.ViewModels.HostObjAttributesInfoExtended> wallTypes)
        {
            InitDisplayAttributes(isVConnection, isInnerLayer, tabIndex);
            var x = from item in wallTypes
                select new WallTypeFilterItem
                {
                    Guid = item.Guid,
                    SourceWallType = item,
                    FamilyAndTypeName = item.FamilyAndTypeName
                };

            FilterItems.Clear();//Make sure the filter items list is empty
            // Checking each item against the saved selection restores the user's earlier choices
            // when the tab is reopened.
            foreach (var item in x)
            {
                item.IsSelected = SelectedWallTypeItems.Any(x => x.Guid == item.Guid);
                FilterItems.Add(item);
            }
        }

        /// <summary>
        /// A new command is created on each get; it passes the toggled filter item to
        /// AddOrRemoveWallTypeItem.
        /// </summary>
        public RelayCommand WallTypeFilterItemSelectedCommand =>
            new RelayCommand<WallTypeFilterItem>(AddOrRemoveWallTypeItem);

        /// <summary>
        /// IsFirst picks the first-layer settings and otherwise the second layer; getButtConnected
        /// picks butt over L connection settings.
        /// </summary>
        internal PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool getButtConnected)
        {
            if (getButtConnected)
            {
                if (partJoinInfo.IsFirst)
                {
                    return ButtConnectionFirstLayerSettings;
                }

                return ButtConnectionSecondLayerSettings;
            }
            else
            {
                if (partJoinInfo.IsFirst)
                {
                    return LConnectionFirstLayerSettings;
                }

                return LConnectionSecondLayerSettings;
            }
        }

        /// <summary>
        /// Items that are null or have a blank guid are ignored. A selected item is added only if
        /// its guid is absent, and a deselected item is removed only if present, so toggling never
        /// creates duplicate guids in the selection.
        /// </summary>
        private void AddOrRemoveWallTypeItem(WallTypeFilterItem item)
        {
            if (item == null || string.IsNullOrWhiteSpace(item.Guid))
            {
                return;
            }

            var existingIndex = SelectedWallTypeItems.FindIndex(x => x.Guid == item.Guid);

            if (item.IsSelected)
            {
                if (existingIndex == -1)
                {
                    SelectedWallTypeItems.Add(item);
                }
            }
            else
            {
                if (existingIndex != -1)
                {
                    SelectedWallTypeItems.RemoveAt(existingIndex);
                }
            }
        }
    }
}
