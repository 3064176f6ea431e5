/*
 * Keeps an ordered list of T-connection settings entries, prepares them for the configuration UI
 * and picks the entry that applies to a given wall type. InitViewModel stores the available wall
 * types, makes sure at least one default entry exists and sets up every entry with its index and
 * T-connection captions and images. AddSettings appends a non-default entry whose wall-type filter
 * items come from the stored wall types, so it relies on InitViewModel having run first.
 * GetSettingsByWallType resolves an entry by wall type and falls back to the default one.
 */
using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class TConnectionSet
    {
        private List<HostObjAttributesInfoExtended> _wallTypes = new List<HostObjAttributesInfoExtended>();

        public TConnectionSet()
        {
            
        }

        public Wpf.Extensions.ObservableCollections.ObservableCollectionEx<CornerConnectionSettings> SettingsList { get; set; } = [];

        /// <summary>
        /// XmlSerializer checks this method before writing the legacy property, so the old
        /// "Settings" element is read when loading but never written.
        /// </summary>
        public bool ShouldSerializeObsoleteSettings() => false;

        [XmlElement("Settings")]
        public CornerConnectionSettings ObsoleteSettings 
        { 
            // Returns null when the list is empty.
            get => SettingsList.FirstOrDefault();
            // Loading a legacy single-settings file replaces the whole list with that one entry
            // and marks it as the default, so it acts as the fallback; a null value leaves the
            // list untouched.
            set
            {
                if (value != null){
                    value.IsDefaultType = true;
                    SettingsList = [value];
                }
            }
        }

        public void InitViewModel(List<HostObjAttributesInfoExtended> wallTypes)
        {
            // These wall types also feed the filter items of entries created later by AddSettings.
            _wallTypes.AddRange(wallTypes);

            // An empty list gets one entry flagged as default, so the fallback lookup has
            // something to find.
            if(SettingsList.Count == 0)
            {
                SettingsList.Add(InitCornerConnectionSettings(true));
            }

            for(int i = 0; i < SettingsList.Count; i++)
            {
                var s = SettingsList[i];
                s.InitViewModel(false, true, i, wallTypes);

                s.LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
                s.LConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
                s.LConnectionFirstLayerSettings.DisplayImage = "T1";
                s.LConnectionSecondLayerSettings.DisplayImage = "T2";
            }
        }
        

        public void AddSettings()
        {
            SettingsList.Add(InitCornerConnectionSettings(false));

            // Every entry, including existing ones, gets its display attributes refreshed with its
            // current index.
            for (int i = 0; i < SettingsList.Count; i++)
            {
                var s = SettingsList[i];
                s.InitDisplayAttributes(false, true, i);

                s.LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
                s.LConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
                s.LConnectionFirstLayerSettings.DisplayImage = "T1";
                s.LConnectionSecondLayerSettings.DisplayImage = "T2";
            }
        }

        public PartConnectionSettings GetSettingsByWallType(PartJoinInfo partJoinInfo, bool getButtConnected, string wallTypeGuid)
        {
            if (partJoinInfo == null) return null;

            // For example, if the second entry has the requested wall type selected, it is
            // returned; with no match, the first default entry is used, and with neither, the
            // method returns null.
            var settings = SettingsList.FirstOrDefault(s => s.SelectedWallTypeItems.Any(item => item.Guid == wallTypeGuid)) ??
                           SettingsList.FirstOrDefault(s => s.IsDefaultType);

            return settings?.GetSettings(partJoinInfo, getButtConnected);
        }

        private CornerConnectionSettings InitCornerConnectionSettings(bool isDefaultType = false)
        {
            // One filter item per stored wall type, carrying its Guid and display name.
            IEnumerable<WallTypeFilterItem> filters = _wallTypes.Select(x => new WallTypeFilterItem()
            {
                Guid = x.Guid,
                SourceWallType = x,
                FamilyAndTypeName = x.FamilyAndTypeName,
            });

            var model = new CornerConnectionSettings() { IsDefaultType = isDefaultType };
            model.FilterItems.AddRange(filters);

            return model;
        }
    }
}
