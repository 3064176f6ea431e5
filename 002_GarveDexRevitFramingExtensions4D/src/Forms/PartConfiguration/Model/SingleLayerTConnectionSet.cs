/*
 * Keeps a list of T-connection settings, reusing the corner settings type with the join flag fixed
 * to false, and picks the entry for a wall type by Guid, falling back to the default entry. Both
 * init methods overwrite each entry's L-connection layer caption with the T-connected wall caption
 * and set its image key to T1.
 */
using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Wpf.Extensions.ObservableCollections;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SingleLayerTConnectionSet
    {
        /// <summary>
        /// Appended to on every InitViewModel call and never cleared; new entries copy their filter
        /// items from it.
        /// </summary>
        private List<HostObjAttributesInfoExtended> _wallTypes = new List<HostObjAttributesInfoExtended>();

        public ObservableCollectionEx<SingleLayerCornerConnectionSettings> SettingsList { get; set; }
            = new ObservableCollectionEx<SingleLayerCornerConnectionSettings>();

        public void InitDisplayAttributes()
        {
            for (int i = 0; i < SettingsList.Count; i++)
            {
                var item = SettingsList[i];
                item.InitDisplayAttributes(false, i);
                item.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
                item.LConnectionLayerSettings.DisplayImage = "T1";
            }
        }

        /// <summary>
        /// Stores the wall types before seeding because the seeded default entry draws its filter
        /// items from them; an entry is added only when the list is empty, so entries loaded from a
        /// file are kept.
        /// </summary>
        public void InitViewModel(List<HostObjAttributesInfoExtended> wallTypes)
        {
            _wallTypes.AddRange(wallTypes);
            if (SettingsList.Count == 0)
            {
                SettingsList.Add(InitCornerConnectionSettings(true));
            }


            for (int i = 0; i < SettingsList.Count; i++)
            {
                var item = SettingsList[i];
                item.InitViewModel(false, i, wallTypes);
                item.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
                item.LConnectionLayerSettings.DisplayImage = "T1";
            }
        }

        /// <summary>
        /// Reruns InitDisplayAttributes so every entry gets its index and T caption again; the
        /// added entry is not flagged as default.
        /// </summary>
        public void AddSettings()
        {
            SettingsList.Add(InitCornerConnectionSettings());
            InitDisplayAttributes();
        }

        /// <summary>
        /// Returns null for a null join. Otherwise a Guid match in any entry's selected items comes
        /// first, then the first default entry, and null if neither exists.
        /// </summary>
        public PartConnectionSettings GetSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            if (partJoinInfo == null)
            {
                return null;
            }
            var settings = SettingsList.FirstOrDefault(
                s => s.SelectedWallTypeItems.Any(item => item.Guid == wallTypeGuid)
                ) ?? SettingsList.FirstOrDefault(s => s.IsDefaultType);

            if (settings == null)
            {
                return null;
            }

            return settings.GetSettings(partJoinInfo, getButtConnected);
        }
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
