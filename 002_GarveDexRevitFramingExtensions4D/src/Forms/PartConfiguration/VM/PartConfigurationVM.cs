/*
 * Holds every setting group of a part or sheathing configuration as one object, writes it to and
 * reads it from an XML file in the split-parts configuration folder, and controls which setting
 * tabs the window shows. Visibility flows one way. A VisibilitySettings value is stored through
 * Visibility or HideUnusedTabs, ChangeSettingsVisibility copies its flags onto the layer settings
 * of each connection set, and VisibilityChanged hands the effective flags to subscribers. Two
 * XML-only properties read elements named TConnectionSettings and AdditionalOpeningOffsets into
 * TConnection and AdditionalOpeningOffsets, and are never written back. OpeningsSettings must be
 * non-null before InitViewModel or UpdateForOpeningModification runs, because both dereference it;
 * it comes either from the file or from MigrateObsoleteOpeningOffsetsSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration.Split_Part_Tool;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using GarveDex.SplitExtentions.View;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.UI.Result;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Persist serializes this instance itself and Get deserializes this type, so every public
    /// read-write property not marked XmlIgnore becomes part of the saved file; adding such a
    /// property changes the file format.
    /// </summary>
    public class PartConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IXmlConfigurationWithPersistance<PartConfigurationVM>, IConfigurationName
    {
        /// <summary>
        /// Raised at the end of each ChangeSettingsVisibility call, that is after every assignment
        /// to Visibility or HideUnusedTabs, carrying the flags the view should apply.
        /// </summary>
        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;

        public SheatingDimensions SheatingDimensionSettings { get; set; }= new SheatingDimensions();  

        public SheathingLayout SheatingLayoutSettings { get; set; } = new SheathingLayout();
        /// <summary>
        /// LConnectionSettings and VConnectionSettings share one type; they differ only in the flag
        /// passed to InitViewModel and in which Visibility flags ChangeSettingsVisibility copies
        /// onto their inner and outer corner lists.
        /// </summary>
        public SingleLayerCornerConnectionSet LConnectionSettings { get; set; } = new SingleLayerCornerConnectionSet();
        public SingleLayerCornerConnectionSet VConnectionSettings { get; set; } = new SingleLayerCornerConnectionSet();
        public SingleLayerTConnectionSet TConnection { get; set; } = new SingleLayerTConnectionSet();

        public SingleLayerFreeEndConnectionSet FreeEndConnectionSettings { get; set; } =
            new SingleLayerFreeEndConnectionSet();
        public SplitSettingViewModel SplitSettings { get; set; } = new SplitSettingViewModel();

        public SheathingMarks SheatingMarkSettings { get; set; } = new SheathingMarks();
        public SheathingQualityMarks SheathingQualityMarkSettings { get; set; } = new SheathingQualityMarks();

        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        /// <summary>
        /// Each new instance gets a fresh identifier; when an instance is loaded by Get, the value
        /// from the file replaces it if the file has that element.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// XmlSerializer calls a ShouldSerialize method named after a property before writing that
        /// property; returning false means ObsoleteTConnectionSettings is read from files but never
        /// written, so saved files carry the T connection only through TConnection.
        /// </summary>
        public bool ShouldSerializeObsoleteTConnectionSettings()
        {
            return false;
        }

        /// <summary>
        /// On load, a TConnectionSettings element replaces the whole TConnection set with a new one
        /// holding just that entry, flagged as the default type; a null value leaves TConnection as
        /// it was. The getter exposes the first entry of TConnection.SettingsList, or null when the
        /// list is empty.
        /// </summary>
        [XmlElement("TConnectionSettings")]
        public SingleLayerCornerConnectionSettings ObsoleteTConnectionSettings
        {
            get => TConnection.SettingsList.FirstOrDefault();
            set
            {
                if (value != null)
                {
                    value.IsDefaultType = true;
                    TConnection = new SingleLayerTConnectionSet
                    {
                        SettingsList = new ObservableCollectionEx<SingleLayerCornerConnectionSettings> { value }
                    };
                }
            }
        }


        /// <summary>
        /// Filled only through ObsoleteAdditionalOpeningOffsets during deserialization, so it stays
        /// null when the file has no AdditionalOpeningOffsets element.
        /// </summary>
        [XmlIgnore] public SheathingOpeningLayerSettings AdditionalOpeningOffsets { get; private set; }

        /// <summary>
        /// The getter returns null, so XmlSerializer writes no AdditionalOpeningOffsets element on
        /// save, while the setter still accepts one from a file and passes it to
        /// AdditionalOpeningOffsets.
        /// </summary>
        [XmlElement("AdditionalOpeningOffsets")]
        public SheathingOpeningLayerSettings ObsoleteAdditionalOpeningOffsets
        {
            get => null;
            set => AdditionalOpeningOffsets = value;
        }

        /// <summary>
        /// This class creates it only when MigrateObsoleteOpeningOffsetsSettings finds it null;
        /// InitViewModel and UpdateForOpeningModification dereference it without a check.
        /// </summary>
        public PanelingAdditionalOpeningOffset OpeningsSettings { get; set; }

        /// <summary>
        /// Starts as the shared all-visible instance returned by GetWithAllSetToVisible, not as a
        /// private copy.
        /// </summary>
        private VisibilitySettings _visibility = VisibilitySettings.GetWithAllSetToVisible();

        /// <summary>
        /// Not saved to XML; every assignment, even of the same object, reapplies the flags and
        /// raises VisibilityChanged.
        /// </summary>
        [XmlIgnore]
        public VisibilitySettings Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                ChangeSettingsVisibility();
            }
        }

        /// <summary>
        /// Unlike Visibility this is saved to XML, so its setter, and with it
        /// ChangeSettingsVisibility, also runs while XmlSerializer loads a file.
        /// </summary>
        private bool _hideUnusedTabs = true;

        public bool HideUnusedTabs
        {
            get => _hideUnusedTabs;
            set
            {
                _hideUnusedTabs = value;
                ChangeSettingsVisibility();
            }
        }


        /// <summary>
        /// Each layer flag becomes true when HideUnusedTabs is false or the matching Visibility
        /// flag is true. For example, with HideUnusedTabs true and IsTConnectionButtEndVisible
        /// false, the butt-end layer of every T connection entry is hidden; with HideUnusedTabs
        /// false it is shown regardless.
        /// </summary>
        private void ChangeSettingsVisibility()
        {
            // Only OpeningsSettings is null-checked; the connection sets are dereferenced directly
            // and rely on their initializers or on the values loaded from the file.
            if (OpeningsSettings != null)
            {
                // Opening-only mode is on whenever the visibility asks for openings alone or the
                // split-part tool is active, and it does not depend on HideUnusedTabs.
                OpeningsSettings.IsOnlyOpeningsModification = Visibility.IsOnlyOpeningVisible || SplitPartsConfigurationRepository.IsSplitPartTool;
            }

            foreach (var innerCornerConnectionSettings in LConnectionSettings.InnerCornerList) 
            {
                innerCornerConnectionSettings.LConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsLConnectionInnerCornerLongEndVisible;
                innerCornerConnectionSettings.ButtConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsLConnectionInnerCornerButtEndVisible;
            }

            foreach (var outerCornerConnectionSettings in LConnectionSettings.OuterCornerList)
            {
                outerCornerConnectionSettings.LConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsLConnectionOuterCornerLongEndVisible;
                outerCornerConnectionSettings.ButtConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsLConnectionOuterCornerButtEndVisible;
            }

            foreach (var innerCornerConnectionSettings in VConnectionSettings.InnerCornerList)
            {
                innerCornerConnectionSettings.LConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsVConnectionInnerCornerLongEndVisible;
                innerCornerConnectionSettings.ButtConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsVConnectionInnerCornerButtEndVisible;
            }

            foreach (var outerCornerConnectionSettings in VConnectionSettings.OuterCornerList)
            {
                outerCornerConnectionSettings.LConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsVConnectionOuterCornerLongEndVisible;
                outerCornerConnectionSettings.ButtConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsVConnectionOuterCornerButtEndVisible;
            }

            foreach (var tConnectionSettings in TConnection.SettingsList)
            {
                tConnectionSettings.LConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsTConnectionLongEndVisible;
                tConnectionSettings.ButtConnectionLayerSettings.IsVisible =
                    !_hideUnusedTabs || _visibility.IsTConnectionButtEndVisible;
            }

            // Free end settings are a single object rather than a list: the start/end pair maps
            // its two layers to the start and end flags, and the free start and free end settings
            // each take one flag.
            FreeEndConnectionSettings.StartEndConnectionSheathingSettings.LConnectionLayerSettings.IsVisible =
                !_hideUnusedTabs || _visibility.IsStartEndStartConnectionVisible;
            FreeEndConnectionSettings.StartEndConnectionSheathingSettings.ButtConnectionLayerSettings.IsVisible =
                !_hideUnusedTabs || _visibility.IsStartEndEndConnectionVisible;

            FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings.IsVisible =
                !_hideUnusedTabs || _visibility.IsFreeStartConnectionVisible;
            FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.IsVisible =
                !_hideUnusedTabs || _visibility.IsFreeEndConnectionVisible;

            // Subscribers get the stored flags only while unused tabs are hidden; otherwise they
            // get the shared all-visible instance, so turning HideUnusedTabs off shows every tab
            // without changing Visibility.
            var newVisibility =
                _hideUnusedTabs ? Visibility : VisibilitySettings.GetWithAllSetToVisible();

            OnVisibilityChanged(new VisibilityChangedEventArgs(newVisibility));
        }

        /// <summary>
        /// With no subscribers nothing happens; derived classes can override this to intercept the
        /// notification.
        /// </summary>
        protected virtual void OnVisibilityChanged(VisibilityChangedEventArgs eventArgs)
        {
            if (VisibilityChanged != null)
                VisibilityChanged(this, eventArgs);
        }

        public class VisibilityChangedEventArgs : EventArgs
        {
            public VisibilityChangedEventArgs(VisibilitySettings visibilitySettings)
            {
                VisibilitySettings = visibilitySettings;
            }

            public VisibilitySettings VisibilitySettings { get; }
        }

        /// <summary>
        /// A flat set of tab and layer flags. The first five general flags are never set from part
        /// metadata, so they stay true unless HideAllExceptOpening changes them.
        /// </summary>
        public class VisibilitySettings
        {
            /// <summary>
            /// Lazily filled cache behind GetWithAllSetToVisible.
            /// </summary>
            private static VisibilitySettings _allVisible;
            public bool IsSheathingDimensionsVisible { get; set; } = true;
            public bool IsSheathingLayoutVisible { get; set; } = true;
            public bool IsDivisionProfileVisible { get; set; } = true;
            public bool IsMarkSettingsVisible { get; set; } = true;
            public bool IsOpeningVisible { get; set; } = true;

            public bool IsLConnectionVisible { get; set; } = true;

            public bool IsVConnectionVisible { get; set; } = true;
            public bool IsTConnectionVisible { get; set; } = true;
            public bool IsEndConnectionVisible { get; set; } = true;

            public bool IsLConnectionInnerCornerVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerVisible { get; set; } = true;

            public bool IsStartEndConnectionVisible { get; set; } = true;
            public bool IsStartEndStartConnectionVisible { get; set; } = true;
            public bool IsStartEndEndConnectionVisible { get; set; } = true;

            public bool IsFreeStartConnectionVisible { get; set; } = true;
            public bool IsFreeEndConnectionVisible { get; set; } = true;

            public bool IsLConnectionInnerCornerButtEndVisible { get; set; } = true;
            public bool IsLConnectionInnerCornerLongEndVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerButtEndVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerLongEndVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerButtEndVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerLongEndVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerButtEndVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerLongEndVisible { get; set; } = true;
            public bool IsTConnectionButtEndVisible { get; set; } = true;
            public bool IsTConnectionLongEndVisible { get; set; } = true;
            /// <summary>
            /// IsOnlyOpeningVisible and IsModification default to false; they are the only flags
            /// that do not default to true.
            /// </summary>
            public bool IsOnlyOpeningVisible { get;  set; }
            public bool IsModification { get; set; }

            /// <summary>
            /// Private, so outside code builds instances only from part metadata or through
            /// GetWithAllSetToVisible, which uses this constructor with an object initializer.
            /// </summary>
            private VisibilitySettings()
            {
            }

            /// <summary>
            /// Used when a specific part is modified. IsModification is set, and each connection
            /// flag reflects whether the part's wall has that connection kind, corner side or end
            /// kind. The five general flags keep their default true, and IsOnlyOpeningVisible stays
            /// false.
            /// </summary>
            public VisibilitySettings(PartLayerMetadata partLayerMetadata)
            {
                IsModification = true;
                IsLConnectionVisible = partLayerMetadata.IsPartOnWallWithLConnection();
                IsVConnectionVisible = partLayerMetadata.IsPartOnWallWithVConnection();
                IsTConnectionVisible = partLayerMetadata.IsPartOnWallWithTConnection();
                IsEndConnectionVisible = partLayerMetadata.IsPartOnWallWithAnyEndConnection();

                IsLConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerLConnection();
                IsLConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerLConnection();
                IsVConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerVConnection();
                IsVConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerVConnection();

                IsStartEndConnectionVisible = partLayerMetadata.IsPartOnWallWithStartOrEndConnection();
                IsFreeStartConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeStartConnection();
                IsFreeEndConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeEndConnection();


                IsStartEndStartConnectionVisible = partLayerMetadata.IsPartOnWallWithStartConnection();
                IsStartEndEndConnectionVisible = partLayerMetadata.IsPartOnWallWithEndConnection();

                IsLConnectionInnerCornerButtEndVisible = partLayerMetadata.IsWallInnerCornerLConnectionWithButtEnd();
                IsLConnectionInnerCornerLongEndVisible = partLayerMetadata.IsWallInnerCornerLConnectionWithLongEnd();
                IsLConnectionOuterCornerButtEndVisible = partLayerMetadata.IsWallOuterCornerLConnectionWithButtEnd();
                IsLConnectionOuterCornerLongEndVisible = partLayerMetadata.IsWallOuterCornerLConnectionWithLongEnd();
                IsVConnectionInnerCornerButtEndVisible = partLayerMetadata.IsWallInnerCornerVConnectionWithButtEnd();
                IsVConnectionInnerCornerLongEndVisible = partLayerMetadata.IsWallInnerCornerVConnectionWithLongEnd();
                IsVConnectionOuterCornerButtEndVisible = partLayerMetadata.IsWallOuterCornerVConnectionWithButtEnd();
                IsVConnectionOuterCornerLongEndVisible = partLayerMetadata.IsWallOuterCornerVConnectionWithLongEnd();
                IsTConnectionButtEndVisible = partLayerMetadata.IsWallTConnectionWithButtEnd();
                IsTConnectionLongEndVisible = partLayerMetadata.IsWallTConnectionWithLongEnd();

            }

            /// <summary>
            /// Every call returns the same lazily created instance, so a change made to it through
            /// one holder is seen by every other holder, including the Visibility field of each
            /// PartConfigurationVM. The initializer repeats the property defaults and leaves
            /// IsOnlyOpeningVisible and IsModification false.
            /// </summary>
            public static VisibilitySettings GetWithAllSetToVisible()
            {
                return _allVisible ??= new VisibilitySettings
                {
                    IsSheathingDimensionsVisible = true,
                    IsSheathingLayoutVisible = true,
                    IsDivisionProfileVisible = true,
                    IsMarkSettingsVisible = true,
                    IsOpeningVisible = true,
                    IsLConnectionVisible = true,
                    IsVConnectionVisible = true,
                    IsTConnectionVisible = true,
                    IsEndConnectionVisible = true,
                    IsLConnectionInnerCornerVisible = true,
                    IsLConnectionOuterCornerVisible = true,
                    IsVConnectionInnerCornerVisible = true,
                    IsVConnectionOuterCornerVisible = true,
                    IsStartEndConnectionVisible = true,
                    IsStartEndStartConnectionVisible = true,
                    IsStartEndEndConnectionVisible = true,
                    IsFreeStartConnectionVisible = true,
                    IsFreeEndConnectionVisible = true,
                    IsLConnectionInnerCornerButtEndVisible = true,
                    IsLConnectionInnerCornerLongEndVisible = true,
                    IsLConnectionOuterCornerButtEndVisible = true,
                    IsLConnectionOuterCornerLongEndVisible = true,
                    IsVConnectionInnerCornerButtEndVisible = true,
                    IsVConnectionInnerCornerLongEndVisible = true,
                    IsVConnectionOuterCornerButtEndVisible = true,
                    IsVConnectionOuterCornerLongEndVisible = true,
                    IsTConnectionButtEndVisible = true,
                    IsTConnectionLongEndVisible = true,
                };
            }

            /// <summary>
            /// Leaves IsOpeningVisible and IsOnlyOpeningVisible true and sets every other tab flag
            /// false; IsModification is not touched, so an instance built from metadata keeps it
            /// true.
            /// </summary>
            public void HideAllExceptOpening()
            {
                IsOnlyOpeningVisible = true;
                IsSheathingDimensionsVisible = false;
                IsSheathingLayoutVisible = false;
                IsDivisionProfileVisible = false;
                IsMarkSettingsVisible = false;
                IsOpeningVisible = true;
                IsLConnectionVisible = false;
                IsVConnectionVisible = false;
                IsTConnectionVisible = false;
                IsEndConnectionVisible = false;
                IsStartEndConnectionVisible = false;
                IsStartEndStartConnectionVisible = false;
                IsStartEndEndConnectionVisible = false;
                IsFreeStartConnectionVisible = false;
                IsFreeEndConnectionVisible = false;
                IsLConnectionInnerCornerVisible = false;
                IsLConnectionOuterCornerVisible = false;
                IsVConnectionInnerCornerVisible = false;
                IsVConnectionOuterCornerVisible = false;
                IsLConnectionInnerCornerButtEndVisible = false;
                IsLConnectionInnerCornerLongEndVisible = false;
                IsLConnectionOuterCornerButtEndVisible = false;
                IsLConnectionOuterCornerLongEndVisible = false;
                IsVConnectionInnerCornerButtEndVisible = false;
                IsVConnectionInnerCornerLongEndVisible = false;
                IsVConnectionOuterCornerButtEndVisible = false;
                IsVConnectionOuterCornerLongEndVisible = false;
                IsTConnectionButtEndVisible = false;
                IsTConnectionLongEndVisible = false;
            }
        }

        /// <summary>
        /// Opens the configuration window for this type with a null second argument; only a true
        /// outcome is reported to Revit as success, and false or any other value is reported as
        /// cancelled.
        /// </summary>
        public static Result ShowPartConfigurationWindow(Autodesk.Revit.UI.UIApplication uiApp)
        {   
            var result = TMainWindow2PartOrSheathingConfigurationShower.ShowForm<PartConfigurationVM>(uiApp, null);
            return result == true
                ? Result.Succeeded
                : Result.Cancelled;
        }

        /// <summary>
        /// Order matters. The metadata flags are built first, HideAllExceptOpening then turns
        /// everything off except the opening, and only the finished object is assigned to
        /// Visibility. Its setter pushes the flags to the layer settings, sets
        /// IsOnlyOpeningsModification on OpeningsSettings and raises VisibilityChanged.
        /// </summary>
        public void UpdateForOpeningModification(ModifyOpeningPartLayerMetadata modifyOpeningPartLayerMetadata)
        {
           var visibilitySettings = new VisibilitySettings(modifyOpeningPartLayerMetadata);
              visibilitySettings.HideAllExceptOpening();
            Visibility = visibilitySettings;

            // Only the opening type named in the metadata is selected and has its width settings
            // hidden for the given width; the other two types are left as they were, and a type
            // outside these three cases changes nothing.
            switch (modifyOpeningPartLayerMetadata.OpeningType)
            {
                case SheathingOpeningType.Window:
                    OpeningsSettings.Window.IsSelected = true;
                    OpeningsSettings.Window.HideWidthSettings(modifyOpeningPartLayerMetadata.OpeningWidth);
                    break;
                case SheathingOpeningType.Door:
                    OpeningsSettings.Door.IsSelected = true;
                    OpeningsSettings.Door.HideWidthSettings(modifyOpeningPartLayerMetadata.OpeningWidth);
                    break;
                
                case SheathingOpeningType.Opening:
                    OpeningsSettings.Opening.IsSelected = true;
                    OpeningsSettings.Opening.HideWidthSettings(modifyOpeningPartLayerMetadata.OpeningWidth);
                    break;
            }
        }

        /// <summary>
        /// Prepares display data on settings that are already loaded, so OpeningsSettings must be
        /// non-null here. wallTypes is passed only to the L, V and T connection sets.
        /// </summary>
        public void InitViewModel(List<HostObjAttributesInfoExtended> wallTypes)
        {
            SheatingDimensionSettings.InitDisplayAttributes(true);
            LConnectionSettings.InitViewModel(false,wallTypes);
            VConnectionSettings.InitViewModel(true, wallTypes);
            FreeEndConnectionSettings.InitDisplayAttributes();
            TConnection.InitViewModel(wallTypes);

            SheatingLayoutSettings.DisplayName = Localization.GetString("globalCaptionPartLayout");
            SheatingLayoutSettings.DisplayImage = "I1";
            SheatingLayoutSettings.AttachFreelyUiGroup = new UiGroupCaption();
            SheatingLayoutSettings.AttachToStudsUiGroup = new UiGroupCaption();
            SheatingLayoutSettings.AttachToStudsUiGroup.DisplayImage = "AttachToStud";
            SheatingLayoutSettings.AttachFreelyUiGroup.DisplayImage = "FreeSplit";
            // The clone is taken only after the caption, image and both groups have been assigned
            // on the layout settings.
            SheatingLayoutSettings.VerticalUiGroup = SheatingLayoutSettings.Clone();
            // In the split-part tool only the vertical group's image is replaced; the layout's own
            // image stays as set above.
            if (SplitPartsConfigurationRepository.IsSplitPartTool)
            {
                SheatingLayoutSettings.VerticalUiGroup.DisplayImage = "I2";
            }

            SheatingMarkSettings.DisplayName = Localization.GetString("globalCaptionSheathingMark");
            SheatingMarkSettings.DisplayImage = "I1";

            OpeningsSettings.DisplayName=Localization.GetString("globalCaptionOpening");
            OpeningsSettings.DisplayImage= "I1";
            // Window choices are offered for walls and roofs, door choices only for walls, and
            // plain opening choices always.
            OpeningsSettings.Window.IsVisible = GLOBAL_STATE.IsWallOrRoof();
            OpeningsSettings.Door.IsVisible = GLOBAL_STATE.IsWall();
            OpeningsSettings.Opening.IsVisible = true;
        }

        /// <summary>
        /// Does nothing when OpeningsSettings was loaded from the file. Otherwise it builds
        /// OpeningsSettings from the Offset of AdditionalOpeningOffsets and gives window, door and
        /// opening the same three values taken from the sheathing layout; a missing layout value is
        /// passed as the default of its type.
        /// </summary>
        public void MigrateObsoleteOpeningOffsetsSettings()
        {
            if (OpeningsSettings == null)
            {
                OpeningsSettings = new PanelingAdditionalOpeningOffset(AdditionalOpeningOffsets.Offset);
                OpeningsSettings.Window.AddObsoleteOpeningOffsets(
                    SheatingLayoutSettings.MinimalWidthOfOpeningForSplit.GetValueOrDefault(),
                    SheatingLayoutSettings.HorizontalSplitOnOpeningSide.GetValueOrDefault(),
                    SheatingLayoutSettings.SplitVerticallyNearOpeningType.GetValueOrDefault());

                OpeningsSettings.Door.AddObsoleteOpeningOffsets(
                    SheatingLayoutSettings.MinimalWidthOfOpeningForSplit.GetValueOrDefault(),
                    SheatingLayoutSettings.HorizontalSplitOnOpeningSide.GetValueOrDefault(),
                    SheatingLayoutSettings.SplitVerticallyNearOpeningType.GetValueOrDefault());

                OpeningsSettings.Opening.AddObsoleteOpeningOffsets(
                    SheatingLayoutSettings.MinimalWidthOfOpeningForSplit.GetValueOrDefault(),
                    SheatingLayoutSettings.HorizontalSplitOnOpeningSide.GetValueOrDefault(),
                    SheatingLayoutSettings.SplitVerticallyNearOpeningType.GetValueOrDefault());
            }
        }

        
        public event PropertyChangedEventHandler PropertyChanged;


        public bool IsPedefinedConfig { get; set; }


        /// <summary>
        /// Division profile info is refreshed first, so the file holds current type data. Returns
        /// true only when the whole write finishes; any exception from the folder or the serializer
        /// returns false without rethrowing.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                UpdateDivisionProfileInfo();
                var configPath = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();

                if (!Directory.Exists(configPath))
                {
                    Directory.CreateDirectory(configPath);
                }

                // An empty or whitespace name falls back to ConfigurationName. For example,
                // Persist() with ConfigurationName "Wall A" writes "Wall A.xml", while
                // Persist("Copy") writes "Copy.xml" without changing ConfigurationName.
                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(configPath, ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(configPath, name + ".xml"));
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the layout's type info from the current static document. Failures are
        /// swallowed, so a save goes on with whatever type info the layout already holds.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            try
            {
                SheatingLayoutSettings.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the name plus ".xml" from the same folder Persist writes to. Returns null when the
        /// file cannot be read or deserialized, or when the result is not a PartConfigurationVM.
        /// InitViewModel has not been called on the loaded instance, and OpeningsSettings may still
        /// be null until MigrateObsoleteOpeningOffsetsSettings runs.
        /// </summary>
        internal static PartConfigurationVM Get(string name)
        {
            try
            {
                var configPath = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
                return ApplicationData.DeserializeXmlFromPath(typeof(PartConfigurationVM),
                    Path.Combine(configPath, name + ".xml"), false) as PartConfigurationVM;
            }
            catch
            {
            }

            return null;
        }
    }
}
