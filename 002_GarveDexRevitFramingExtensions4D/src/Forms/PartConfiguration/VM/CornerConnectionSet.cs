/*
 * Holds the corner-connection settings for four cases: outer or inner corners, each with inner or
 * outer sheathing. Each case is a list of settings tabs, with one default entry plus entries tied
 * to chosen wall types. After the data is loaded, InitViewModel must run: it gives every empty
 * list a default entry, records the wall types and labels and fills each entry by its index. The
 * Add methods append tabs and relabel them, and the GetByWallType methods resolve a wall type guid
 * to a tab, falling back to the default one. The Obsolete properties only read legacy single-entry
 * XML elements into one-entry lists.
 */
using GarveDex.Wpf.Extensions.ObservableCollections;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class CornerConnectionSet
    {
        /// <summary>
        /// Set by InitViewModel and reused by the Add methods, so tabs added later get the same V
        /// or L captions.
        /// </summary>
        private bool _isVConnection;
        /// <summary>
        /// Source for the filter items of tabs created by InitCornerConnectionSettings; each
        /// InitViewModel call appends to it rather than replacing it.
        /// </summary>
        private List<HostObjAttributesInfoExtended> _wallTypes = new List<HostObjAttributesInfoExtended>();
        public ObservableCollectionEx<CornerConnectionSettings> OuterCornerInnerSheathingSettingsList { get; set; } = new ObservableCollectionEx<CornerConnectionSettings>();

        public ObservableCollectionEx<CornerConnectionSettings> OuterCornerOuterSheathingSettingsList { get; set; } = new ObservableCollectionEx<CornerConnectionSettings>();

        public ObservableCollectionEx<CornerConnectionSettings> InnerCornerInnerSheathingSettingsList { get; set; } = new ObservableCollectionEx<CornerConnectionSettings>();

        public ObservableCollectionEx<CornerConnectionSettings> InnerCornerOuterSheathingSettingsList { get; set; } = new ObservableCollectionEx<CornerConnectionSettings>();

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name, and false here means the
        /// legacy element is read on load but never written back.
        /// </summary>
        public bool ShouldSerializeObsoleteOuterCornerInnerSheatingSettings()
        {
            return false;
        }

        /// <summary>
        /// On load, the legacy element replaces the whole list with one entry marked as default; on
        /// read, the getter returns the first entry, or null when the list is empty.
        /// </summary>
        [XmlElement("OuterCornerInnerSheatingSettings")]
        public CornerConnectionSettings ObsoleteOuterCornerInnerSheatingSettings
        {
            get { return OuterCornerInnerSheathingSettingsList.FirstOrDefault(); }
            set
            {
                // A null value leaves the current list untouched.
                if (value != null)
                {
                    value.IsDefaultType = true;
                    OuterCornerInnerSheathingSettingsList = new ObservableCollectionEx<CornerConnectionSettings> { value };
                }
            }
        }

        /// <summary>
        /// Same read-only legacy pattern as the outer-corner inner-sheathing pair above.
        /// </summary>
        public bool ShouldSerializeObsoleteOuterCornerOuterSheatingSettings()
        {
            return false;
        }

        [XmlElement("OuterCornerOuterSheatingSettings")]
        public CornerConnectionSettings ObsoleteOuterCornerOuterSheatingSettings
        {
            get { return OuterCornerOuterSheathingSettingsList.FirstOrDefault(); }
            set
            {
                if (value != null)
                {
                    value.IsDefaultType = true;
                    OuterCornerOuterSheathingSettingsList = new ObservableCollectionEx<CornerConnectionSettings> { value };
                }
            }
        }

        /// <summary>
        /// Same read-only legacy pattern, for inner corners with inner sheathing.
        /// </summary>
        public bool ShouldSerializeObsoleteInnerCornerInnerSheatingSettings()
        {
            return false;
        }

        [XmlElement("InnerCornerInnerSheatingSettings")]
        public CornerConnectionSettings ObsoleteInnerCornerInnerSheatingSettings
        {
            get { return InnerCornerInnerSheathingSettingsList.FirstOrDefault(); }
            set
            {
                if (value != null)
                {
                    value.IsDefaultType = true;
                    InnerCornerInnerSheathingSettingsList = new ObservableCollectionEx<CornerConnectionSettings> { value };
                }
            }
        }

        /// <summary>
        /// Same read-only legacy pattern, for inner corners with outer sheathing.
        /// </summary>
        public bool ShouldSerializeObsoleteInnerCornerOuterSheatingSettings()
        {
            return false;
        }

        [XmlElement("InnerCornerOuterSheatingSettings")]
        public CornerConnectionSettings ObsoleteInnerCornerOuterSheatingSettings
        {
            get { return InnerCornerOuterSheathingSettingsList.FirstOrDefault(); }
            set
            {
                if (value != null)
                {
                    value.IsDefaultType = true;
                    InnerCornerOuterSheathingSettingsList = new ObservableCollectionEx<CornerConnectionSettings> { value };
                }
            }
        }

        /// <summary>
        /// Empty lists are given a default entry first, and only then is every entry initialized
        /// with its position, so index 0 is labelled as the default tab. For example, a list loaded
        /// with three entries gets tab indices 0, 1 and 2.
        /// </summary>
        public void InitViewModel(bool isVConnection, List<HostObjAttributesInfoExtended> wallTypes)
        {
            _isVConnection = isVConnection;
            _wallTypes.AddRange(wallTypes);
            // The wall types were just stored, so a default entry created here already carries a
            // filter item for each of them.
            if (OuterCornerInnerSheathingSettingsList.Count == 0)
            {
                OuterCornerInnerSheathingSettingsList.Add(InitCornerConnectionSettings(true));
            }

            if (OuterCornerOuterSheathingSettingsList.Count == 0)
            {
                OuterCornerOuterSheathingSettingsList.Add(InitCornerConnectionSettings(true));
            }

            if (InnerCornerInnerSheathingSettingsList.Count == 0)
            {
                InnerCornerInnerSheathingSettingsList.Add(InitCornerConnectionSettings(true));
            }

            if (InnerCornerOuterSheathingSettingsList.Count == 0)
            {
                InnerCornerOuterSheathingSettingsList.Add(InitCornerConnectionSettings(true));
            }

            // Inner-sheathing lists pass true and outer-sheathing lists pass false for
            // isInnerLayer, which picks the inner or outer layer captions.
            for (var i = 0; i < OuterCornerInnerSheathingSettingsList.Count; i++)
            {
                OuterCornerInnerSheathingSettingsList[i].InitViewModel(isVConnection, true, i, wallTypes);
            }

            for (var i = 0; i < OuterCornerOuterSheathingSettingsList.Count; i++)
            {
                OuterCornerOuterSheathingSettingsList[i].InitViewModel(isVConnection, false, i, wallTypes);
            }

            for (var i = 0; i < InnerCornerInnerSheathingSettingsList.Count; i++)
            {
                InnerCornerInnerSheathingSettingsList[i].InitViewModel(isVConnection, true, i, wallTypes);
            }

            for (var i = 0; i < InnerCornerOuterSheathingSettingsList.Count; i++)
            {
                InnerCornerOuterSheathingSettingsList[i].InitViewModel(isVConnection, false, i, wallTypes);
            }
        }

        /// <summary>
        /// The new tab is not a default one. Only display attributes are refreshed for every tab,
        /// so filter selections already made on existing tabs are kept while the tab labels are
        /// renumbered.
        /// </summary>
        public void AddOuterCornerInnerSheathingSettings()
        {
            var defaultVm = InitCornerConnectionSettings();
            OuterCornerInnerSheathingSettingsList.Add(defaultVm);
            for (var i = 0; i < OuterCornerInnerSheathingSettingsList.Count; i++)
            {
                OuterCornerInnerSheathingSettingsList[i].InitDisplayAttributes(_isVConnection, true, i);
            }
        }

        public void AddOuterCornerOuterSheathingSettings()
        {
            var defaultVm = InitCornerConnectionSettings();
            OuterCornerOuterSheathingSettingsList.Add(defaultVm);
            for (var i = 0; i < OuterCornerOuterSheathingSettingsList.Count; i++)
            {
                OuterCornerOuterSheathingSettingsList[i].InitDisplayAttributes(_isVConnection, false, i);
            }
        }

        public void AddInnerCornerInnerSheathingSettings()
        {
            var defaultVm = InitCornerConnectionSettings();
            InnerCornerInnerSheathingSettingsList.Add(defaultVm);
            for (var i = 0; i < InnerCornerInnerSheathingSettingsList.Count; i++)
            {
                InnerCornerInnerSheathingSettingsList[i].InitDisplayAttributes(_isVConnection, true, i);
            }
        }

        public void AddInnerCornerOuterSheathingSettings()
        {
            var defaultVm = InitCornerConnectionSettings();
            InnerCornerOuterSheathingSettingsList.Add(defaultVm);
            for (var i = 0; i < InnerCornerOuterSheathingSettingsList.Count; i++)
            {
                InnerCornerOuterSheathingSettingsList[i].InitDisplayAttributes(_isVConnection, false, i);
            }
        }

        /// <summary>
        /// Each of these four lookups delegates to GetCornerConnectionSettings with its own list.
        /// </summary>
        public PartConnectionSettings GetOuterCornerInnerSheathingSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            return GetCornerConnectionSettings(OuterCornerInnerSheathingSettingsList, partJoinInfo, getButtConnected, wallTypeGuid);
        }

        public PartConnectionSettings GetOuterCornerOuterSheathingSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            return GetCornerConnectionSettings(OuterCornerOuterSheathingSettingsList, partJoinInfo, getButtConnected, wallTypeGuid);
        }

        public PartConnectionSettings GetInnerCornerInnerSheathingSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            return GetCornerConnectionSettings(InnerCornerInnerSheathingSettingsList, partJoinInfo, getButtConnected, wallTypeGuid);
        }

        public PartConnectionSettings GetInnerCornerOuterSheathingSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            return GetCornerConnectionSettings(InnerCornerOuterSheathingSettingsList, partJoinInfo, getButtConnected, wallTypeGuid);
        }

        /// <summary>
        /// Filter items come from _wallTypes, so before InitViewModel has run the new tab has none;
        /// AddRange enumerates the query at once.
        /// </summary>
        private CornerConnectionSettings InitCornerConnectionSettings(bool isDefaultType = false)
        {
            var wallTypeFilterItems = from x in _wallTypes
                select new WallTypeFilterItem
                {
                    Guid = x.Guid,
                    SourceWallType = x,
                    FamilyAndTypeName = x.FamilyAndTypeName
                };

            var result = new CornerConnectionSettings
            {
                IsDefaultType = isDefaultType
            };

            result.FilterItems.AddRange(wallTypeFilterItems);
            return result;
        }

        /// <summary>
        /// Returns null when partJoinInfo is null or when no tab applies. Otherwise it takes the
        /// first tab whose selected wall types contain the guid, and if none does, the first
        /// default tab. For example, if guid "A" is selected only in the tab at index 2, that tab
        /// is used; if no tab selects it, the default tab is used. The chosen tab then picks its
        /// layer and connection settings.
        /// </summary>
        private PartConnectionSettings GetCornerConnectionSettings(IEnumerable<CornerConnectionSettings> settingsList,
            PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            if (partJoinInfo == null)
            {
                return null;
            }

            var cornerConnectionSettings = settingsList.FirstOrDefault(s => s.SelectedWallTypeItems.Any(item => item.Guid == wallTypeGuid))
                                           ?? settingsList.FirstOrDefault(s=>s.IsDefaultType);
            if (cornerConnectionSettings == null)
            {
                return null;
            }

            return cornerConnectionSettings.GetSettings(partJoinInfo, getButtConnected);
        }
    }
}
