/*
 * Keeps lists of corner connection settings for outer and inner corners and picks the entry that
 * applies to a given wall type. Older XML with a single OuterCorner or InnerCorner element is read
 * into the lists through obsolete properties that are never written back. InitViewModel has to run
 * before entries are added, because it stores the join flag and the wall types that new entries
 * are built from. Lookups match a wall type Guid against each entry's selected items and fall back
 * to the entry flagged as default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SingleLayerCornerConnectionSet
    {
        private bool _isVJoin;
        /// <summary>
        /// Appended to by InitViewModel and never cleared, so it accumulates across calls; each new
        /// entry gets one filter item per element held here.
        /// </summary>
        private readonly List<HostObjAttributesInfoExtended> _wallTypes = new List<HostObjAttributesInfoExtended>();

        public ObservableCollectionEx<SingleLayerCornerConnectionSettings> OuterCornerList { get; set; } = new ObservableCollectionEx<SingleLayerCornerConnectionSettings>();
        public ObservableCollectionEx<SingleLayerCornerConnectionSettings> InnerCornerList { get; set; } = new ObservableCollectionEx<SingleLayerCornerConnectionSettings>();

        /// <summary>
        /// Returning false stops the XML serializer from writing the legacy element, so this
        /// property is only ever read from old data.
        /// </summary>
        public bool ShouldSerializeObsoleteOuterCorner() => false;
        [XmlElement("OuterCorner")]
        public SingleLayerCornerConnectionSettings ObsoleteOuterCorner
        {
            get
            {
                return OuterCornerList.FirstOrDefault();
            }
            // Reading old data replaces the whole outer list with a one-item list and flags that
            // item as default, so the fallback lookup finds it; a null value leaves the list
            // unchanged.
            set
            {
                if (value != null)
                {
                    value.IsDefaultType = true;
                    OuterCornerList = new ObservableCollectionEx<SingleLayerCornerConnectionSettings>() { value };
                }
            }
        }

        public bool ShouldSerializeObsoleteInnerCorner() => false;
        [XmlElement("InnerCorner")]
        public SingleLayerCornerConnectionSettings ObsoleteInnerCorner
        {
            get
            {
                return InnerCornerList.FirstOrDefault();
            }
            set
            {
                if (value != null)
                {
                    value.IsDefaultType = true;
                    InnerCornerList = new ObservableCollectionEx<SingleLayerCornerConnectionSettings>() { value };
                }
            }
        }

        /// <summary>
        /// Wall types are stored first because the seeded entries build their filter items from
        /// them. A default entry is added only when a list is empty, so lists loaded from XML keep
        /// their entries. Each entry then receives its index and the full wall type list, so the
        /// third outer entry, for example, gets index 2.
        /// </summary>
        public void InitViewModel(bool isVJoin, List<HostObjAttributesInfoExtended> wallTypes)
        {
            _isVJoin = isVJoin;
            _wallTypes.AddRange(wallTypes);

            if (OuterCornerList.Count == 0)
            {
                OuterCornerList.Add(InitCornerConnectionSettings(true));
            }

            if (InnerCornerList.Count == 0)
            {
                InnerCornerList.Add(InitCornerConnectionSettings(true));
            }

            for (int i = 0; i < OuterCornerList.Count; i++)
            {
                OuterCornerList[i].InitViewModel(isVJoin, i, wallTypes);
            }

            for (int i = 0; i < InnerCornerList.Count; i++)
            {
                InnerCornerList[i].InitViewModel(isVJoin, i, wallTypes);
            }
        }

        /// <summary>
        /// Renumbers every outer entry after adding one, using the join flag saved by
        /// InitViewModel; the added entry is not flagged as default.
        /// </summary>
        public void AddOuterCornerSettings()
        {
            OuterCornerList.Add(InitCornerConnectionSettings());
            for (int i = 0; i < OuterCornerList.Count; i++)
            {
                OuterCornerList[i].InitDisplayAttributes(_isVJoin, i);
            }
        }

        public void AddInnerCornerSettings()
        {
            InnerCornerList.Add(InitCornerConnectionSettings());
            for (int i = 0; i < InnerCornerList.Count; i++)
            {
                InnerCornerList[i].InitDisplayAttributes(_isVJoin, i);
            }
        }

        public PartConnectionSettings GetOuterCornerSettingByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            return GetCornerConnectionSettings(OuterCornerList, partJoinInfo, getButtConnected, wallTypeGuid);
        }

        public PartConnectionSettings GetInnerCornerSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            return GetCornerConnectionSettings(InnerCornerList, partJoinInfo, getButtConnected, wallTypeGuid);
        }

        /// <summary>
        /// A null join returns null before any lookup. The first entry, in list order, whose
        /// selected wall types include the Guid wins; otherwise the first default entry is used.
        /// For example, with no match and entry 0 flagged default, entry 0 supplies the result. If
        /// neither is found the result is null.
        /// </summary>
        private PartConnectionSettings GetCornerConnectionSettings(IEnumerable<SingleLayerCornerConnectionSettings> settingsList, PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            if (partJoinInfo == null)
            {
                return null;
            }
            var settings = settingsList.FirstOrDefault(
                s => s.SelectedWallTypeItems.Any(item => item.Guid == wallTypeGuid)
                ) ?? settingsList.FirstOrDefault(s => s.IsDefaultType);

            if (settings == null)
            {
                return null;
            }

            return settings.GetSettings(partJoinInfo, getButtConnected);
        }

        /// <summary>
        /// Builds a fresh filter item for each stored wall type, copying its Guid and name and
        /// keeping the source so the preview image can be loaded later.
        /// </summary>
        private SingleLayerCornerConnectionSettings InitCornerConnectionSettings(bool isDefaultType = false)
        {
            var sourceList = _wallTypes.Select(x => new WallTypeFilterItem
            {
                Guid = x.Guid,
                SourceWallType = x,
                FamilyAndTypeName = x.FamilyAndTypeName
            }
            );

            var item = new SingleLayerCornerConnectionSettings()
            { IsDefaultType = isDefaultType };

            item.FilterItems.AddRange(sourceList);

            return item;
        }
    }
}
