/*
 * Holds one sheathing part configuration as a set of nested settings objects and decides which of
 * their sub-settings are shown. The sections cover dimensions, layout, corner, T and free-end
 * connections, opening offsets, CNC nailing, marks and split. A VisibilitySettings object is
 * assigned through the Visibility property; it is either the shared all-visible instance or one
 * built from a part layer's metadata. The Visibility setter and the HideUnusedTabs setter both run
 * ChangeSettingsVisibility, which writes IsVisible flags into the nested settings and then raises
 * VisibilityChanged. UpdateForOpeningModification narrows the view to opening offsets for a single
 * part layer, Persist and Get write and read the configuration as XML in the sheathing config
 * folder, and ShowPartConfigurationWindow maps the dialog result to a Revit result.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using GarveDex.Repository.Configuration;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using SplitSettingViewModel = GarveDex.SplitExtentions.View.SplitSettingViewModel;
using System;
using System.ComponentModel;
using System.IO;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// View model and saved record of one sheathing configuration. The empty constructor adds
    /// nothing beyond the property initializers, so no visibility pass runs until Visibility or
    /// HideUnusedTabs is assigned.
    /// </summary>
    public class SheathingConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IXmlConfigurationWithPersistance<SheathingConfigurationVM>, IConfigurationName
    {
        /// <summary>
        /// When true (the default), sub-settings are shown only where the current
        /// VisibilitySettings allows. When false, ChangeSettingsVisibility sets every IsVisible
        /// flag it writes to true.
        /// </summary>
        private bool _hideUnusedTabs = true;
        /// <summary>
        /// Starts as the shared instance returned by GetWithAllSetToVisible, so every new view
        /// model refers to that same object until Visibility is given another.
        /// </summary>
        private VisibilitySettings _visibility = VisibilitySettings.GetWithAllSetToVisible();

        /// <summary>
        /// Each section property starts as a new object, so a fresh view model has no null
        /// sections. ChangeSettingsVisibility dereferences these sections without null checks, so
        /// assigning null to one makes the next visibility pass throw.
        /// </summary>
        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();
        public SheatingLayoutSet SheatingLayoutSettings { get; set; } = new SheatingLayoutSet();
        public CornerConnectionSet LConnectionSettings { get; set; } = new CornerConnectionSet();
        public CornerConnectionSet VConnectionSettings { get; set; } = new CornerConnectionSet();
        /// <summary>
        /// Not read or changed by the visibility pass or by any other method here.
        /// </summary>
        public SplitSettingViewModel SplitSettings { get; set; } = new SplitSettingViewModel();
        public TConnectionSet TConnectionSettings { get; set; } = new TConnectionSet();
        public FreeEndConnectionSet FreeEndConnectionSettings { get; set; } = new FreeEndConnectionSet();
        public SheathingAdditionalOpeningOffsetSet AdditionalOpeningOffsets { get; set; } = new SheathingAdditionalOpeningOffsetSet();
        /// <summary>
        /// Unlike the other sections, created through CncNailingConfiguration.InitNew rather than a
        /// plain constructor.
        /// </summary>
        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();
        public SheatingMarkSet SheatingMarkSettings { get; set; } = new SheatingMarkSet();
        /// <summary>
        /// A new random GUID string for each instance the constructor creates.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Used by Persist as the file name whenever no explicit name is passed.
        /// </summary>
        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// Raised at the end of every ChangeSettingsVisibility pass, carrying the flag set that
        /// listeners should apply.
        /// </summary>
        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;


        public SheathingConfigurationVM()
        {
        }


        /// <summary>
        /// Marked XmlIgnore, so an XmlSerializer leaves it out; it describes the current view
        /// rather than the stored configuration.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public VisibilitySettings Visibility
        {
            get => _visibility;
            set
            {
                // Store first, because ChangeSettingsVisibility reads _visibility. Changing flags
                // on the stored object later does not re-run the pass; the property must be
                // assigned again.
                _visibility = value;
                ChangeSettingsVisibility();
            }
        }

        /// <summary>
        /// Unlike Visibility, this property carries no XmlIgnore attribute.
        /// </summary>
        public bool HideUnusedTabs
        {
            get => _hideUnusedTabs;
            set
            {
                // Store before the pass, which reads _hideUnusedTabs in nearly every expression it
                // evaluates.
                _hideUnusedTabs = value;
                ChangeSettingsVisibility();
            }
        }


        /// <summary>
        /// Switches the view to opening offsets for one modified part layer. It hides every section
        /// except openings for that layer, then marks the Window, Door or Opening entry of the
        /// inner or outer opening offsets as selected, according to OpeningType. Finally it passes
        /// the part's opening width to HideWidthSettings on each opening setting of the matching
        /// layer. An OpeningType outside these three selects nothing but still runs the width step.
        /// </summary>
        public void UpdateForOpeningModification(ModifyOpeningPartLayerMetadata partLayerMetadata)
        {
            // The metadata constructor turns on exactly one of inner/outer and one of first/second
            // layer, and takes the connection flags from the part's wall.
            VisibilitySettings visibilitySettings = new VisibilitySettings(partLayerMetadata);

            // This must come before the assignment below. It turns off layout, marks, dimensions,
            // division profile and every connection flag, keeps openings on and sets
            // IsOnlyOpeningVisible. The inner/outer and layer flags set by the constructor remain
            // unchanged.
            visibilitySettings.HideAllExceptOpening();

            // The setter runs ChangeSettingsVisibility with the narrowed flags. Example: an
            // exterior first-layer part gives IsFirstLayerVisible true and IsSecondLayerVisible
            // false. With HideUnusedTabs on, only the first-layer opening offset settings stay
            // visible, and IsOnlyOpeningsModification becomes true.
            Visibility = visibilitySettings;

            // IsExterior chooses the OuterSheathing opening offsets; otherwise the InnerSheathing
            // ones are used.
            if (partLayerMetadata.IsExterior)
            {
                switch (partLayerMetadata.OpeningType)
                {
                    case SheathingOpeningType.Window:
                        AdditionalOpeningOffsets.OuterSheathing.Window.IsSelected = true;
                        break;

                    case SheathingOpeningType.Door:
                        AdditionalOpeningOffsets.OuterSheathing.Door.IsSelected = true;
                        break;

                    case SheathingOpeningType.Opening:
                        AdditionalOpeningOffsets.OuterSheathing.Opening.IsSelected = true;
                        break;
                }

                // Only the dictionary for the part's own layer receives the width; the other
                // layer's opening settings are left untouched.
                if (partLayerMetadata.IsFirstLayer)
                {
                    foreach (SheathingOpeningLayerSettings sheathingOpeningLayerSettings in AdditionalOpeningOffsets.OuterSheathing.FirstLayerOpenings.Values)
                    {
                        sheathingOpeningLayerSettings.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
                else
                {
                    foreach (SheathingOpeningLayerSettings sheathingOpeningLayerSettings in AdditionalOpeningOffsets.OuterSheathing.SecondLayerOpenings.Values)
                    {
                        sheathingOpeningLayerSettings.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
            }
            else
            {
                // Mirrors the exterior branch above, acting on the InnerSheathing opening offsets.
                switch (partLayerMetadata.OpeningType)
                {
                    case SheathingOpeningType.Window:
                        AdditionalOpeningOffsets.InnerSheathing.Window.IsSelected = true;
                        break;

                    case SheathingOpeningType.Door:
                        AdditionalOpeningOffsets.InnerSheathing.Door.IsSelected = true;
                        break;

                    case SheathingOpeningType.Opening:
                        AdditionalOpeningOffsets.InnerSheathing.Opening.IsSelected = true;
                        break;
                }

                if (partLayerMetadata.IsFirstLayer)
                {
                    foreach (SheathingOpeningLayerSettings sheathingOpeningLayerSettings in AdditionalOpeningOffsets.InnerSheathing.FirstLayerOpenings.Values)
                    {
                        sheathingOpeningLayerSettings.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
                else
                {
                    foreach (SheathingOpeningLayerSettings sheathingOpeningLayerSettings in AdditionalOpeningOffsets.InnerSheathing.SecondLayerOpenings.Values)
                    {
                        sheathingOpeningLayerSettings.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
            }
        }


        /// <summary>
        /// Pushes the current VisibilitySettings into the nested settings. Most flags follow
        /// visible = !_hideUnusedTabs || (layer flag &amp;&amp; section flag): turning
        /// HideUnusedTabs off shows everything, otherwise a sub-setting shows only when both its
        /// layer and section are on. Example: first layer true, second false, layout false gives
        /// false for all four layout layers. Layout, mark and opening offset flags ignore the
        /// inner/outer side flags, so inner and outer entries always get the same value.
        /// </summary>
        private void ChangeSettingsVisibility()
        {
            // HIDE inner and outer sheathing
            SheatingLayoutSettings.InnerSheathing.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsSheathingLayoutVisible));
            SheatingLayoutSettings.InnerSheathing.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsSheathingLayoutVisible));

            SheatingLayoutSettings.OuterSheathing.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsSheathingLayoutVisible));
            SheatingLayoutSettings.OuterSheathing.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSheathingLayoutVisible && _visibility.IsSecondLayerVisible));


            // Mark settings follow the same rule, gated by IsMarkSettingsVisible instead of the
            // layout flag.
            SheatingMarkSettings.InnerSheathing.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsMarkSettingsVisible));
            SheatingMarkSettings.InnerSheathing.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsMarkSettingsVisible));

            SheatingMarkSettings.OuterSheathing.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsMarkSettingsVisible));
            SheatingMarkSettings.OuterSheathing.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsMarkSettingsVisible));

            //Opening Offsets
            AdditionalOpeningOffsets.InnerSheathing.Window.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible));
            // Opening offsets for Window, Door and Opening on both sides are gated only by
            // IsOpeningVisible and the layer flags, six entries per layer.
            AdditionalOpeningOffsets.InnerSheathing.Door.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.InnerSheathing.Opening.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible));

            AdditionalOpeningOffsets.InnerSheathing.Window.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.InnerSheathing.Door.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.InnerSheathing.Opening.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible));

            AdditionalOpeningOffsets.OuterSheathing.Window.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.OuterSheathing.Door.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.OuterSheathing.Opening.FirstLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible));

            AdditionalOpeningOffsets.OuterSheathing.Window.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.OuterSheathing.Door.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible));
            AdditionalOpeningOffsets.OuterSheathing.Opening.SecondLayer.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible));

            // Copied straight from IsOnlyOpeningVisible, bypassing the HideUnusedTabs rule, so it
            // stays true after an opening modification even when HideUnusedTabs is off.
            AdditionalOpeningOffsets.OuterSheathing.IsOnlyOpeningsModification = _visibility.IsOnlyOpeningVisible;
            AdditionalOpeningOffsets.InnerSheathing.IsOnlyOpeningsModification = _visibility.IsOnlyOpeningVisible;


            //Connection Settings
            foreach (CornerConnectionSettings cornerConnectionSettings in LConnectionSettings.InnerCornerInnerSheathingSettingsList)
            {
                // For each entry, the butt settings follow the ButtEnd flag and the L settings
                // follow the LongEnd flag for that corner kind. The loops below repeat this for
                // the other L and V lists, choosing inner-corner or outer-corner flags by the
                // list's corner kind, not its sheathing side. An empty list sets nothing.
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible));
            }


            foreach (CornerConnectionSettings cornerConnectionSettings in LConnectionSettings.OuterCornerInnerSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible));
            }

            foreach (CornerConnectionSettings cornerConnectionSettings in LConnectionSettings.InnerCornerOuterSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible));
            }

            foreach (CornerConnectionSettings cornerConnectionSettings in LConnectionSettings.OuterCornerOuterSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible));
            }


            // V-connection lists use the same pattern with the IsVConnection butt-end and long-end
            // flags.
            foreach (CornerConnectionSettings cornerConnectionSettings in VConnectionSettings.InnerCornerInnerSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible));
            }


            foreach (CornerConnectionSettings cornerConnectionSettings in VConnectionSettings.OuterCornerInnerSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible));
            }

            foreach (CornerConnectionSettings cornerConnectionSettings in VConnectionSettings.InnerCornerOuterSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible));
            }

            foreach (CornerConnectionSettings cornerConnectionSettings in VConnectionSettings.OuterCornerOuterSheathingSettingsList)
            {
                cornerConnectionSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible));
                cornerConnectionSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible));

                cornerConnectionSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible));
                cornerConnectionSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible));
            }

            // T-connection entries use the same corner settings type, gated by the T-connection
            // butt-end and long-end flags with no corner or side distinction.
            foreach (CornerConnectionSettings tConnectionSetting in TConnectionSettings.SettingsList)
            {
                tConnectionSetting.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsTConnectionButtEndVisible));
                tConnectionSetting.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsTConnectionButtEndVisible));

                tConnectionSetting.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsTConnectionLongEndVisible));
                tConnectionSetting.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsTConnectionLongEndVisible));
            }

            // Start/end settings on both sheathing sides: the L parts follow
            // IsStartEndStartConnectionVisible and the butt parts follow
            // IsStartEndEndConnectionVisible.
            FreeEndConnectionSettings.StartEndConnectionInnerSheathingSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsStartEndStartConnectionVisible));
            FreeEndConnectionSettings.StartEndConnectionInnerSheathingSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsStartEndEndConnectionVisible));

            FreeEndConnectionSettings.StartEndConnectionInnerSheathingSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsStartEndStartConnectionVisible));
            FreeEndConnectionSettings.StartEndConnectionInnerSheathingSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsStartEndEndConnectionVisible));

            FreeEndConnectionSettings.StartEndConnectionOuterSheathingSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsStartEndStartConnectionVisible));
            FreeEndConnectionSettings.StartEndConnectionOuterSheathingSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsFirstLayerVisible && _visibility.IsStartEndEndConnectionVisible));

            FreeEndConnectionSettings.StartEndConnectionOuterSheathingSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsStartEndStartConnectionVisible));
            FreeEndConnectionSettings.StartEndConnectionOuterSheathingSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsSecondLayerVisible && _visibility.IsStartEndEndConnectionVisible));


            // Free-end settings add a third condition: the L parts need IsInnerSheathingVisible
            // and the butt parts need IsOuterSheathingVisible. Example: during an opening
            // modification with hiding on, HideAllExceptOpening has cleared both free flags, so
            // all eight stay hidden whatever the side.
            FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsInnerSheathingVisible && _visibility.IsFirstLayerVisible && _visibility.IsFreeStartConnectionVisible));
            FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.LConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsInnerSheathingVisible && _visibility.IsFirstLayerVisible && _visibility.IsFreeEndConnectionVisible));

            FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsInnerSheathingVisible && _visibility.IsSecondLayerVisible && _visibility.IsFreeStartConnectionVisible));
            FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.LConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsInnerSheathingVisible && _visibility.IsSecondLayerVisible && _visibility.IsFreeEndConnectionVisible));

            FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsOuterSheathingVisible && _visibility.IsFirstLayerVisible && _visibility.IsFreeStartConnectionVisible));
            FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.ButtConnectionFirstLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsOuterSheathingVisible && _visibility.IsFirstLayerVisible && _visibility.IsFreeEndConnectionVisible));

            FreeEndConnectionSettings.FreeEndStartConnectionSheathingSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsOuterSheathingVisible && _visibility.IsSecondLayerVisible && _visibility.IsFreeStartConnectionVisible));
            FreeEndConnectionSettings.FreeEndEndConnectionSheathingSettings.ButtConnectionSecondLayerSettings.IsVisible = (!_hideUnusedTabs || (_visibility.IsOuterSheathingVisible && _visibility.IsSecondLayerVisible && _visibility.IsFreeEndConnectionVisible));

            // Listeners receive the real flags only while hiding is on. With HideUnusedTabs off
            // they get the shared all-visible instance, matching the all-true flags written above.
            VisibilitySettings visibility = _hideUnusedTabs ? Visibility : VisibilitySettings.GetWithAllSetToVisible();
            // Sent last, after every nested flag has been written, so handlers see a consistent
            // state. Flags this method never reads, such as IsSheathingDimensionsVisible and
            // IsDivisionProfileVisible, reach other code only through this event.
            OnVisibilityChanged(new VisibilityChangedEventArgs(visibility));
        }


        protected virtual void OnVisibilityChanged(VisibilityChangedEventArgs eventArgs)
        {
            // The null-conditional invoke lets the pass finish when nothing is subscribed.
            VisibilityChanged?.Invoke(this, eventArgs);
        }


        /// <summary>
        /// Immutable carrier for the VisibilitySettings chosen at the end of
        /// ChangeSettingsVisibility.
        /// </summary>
        public class VisibilityChangedEventArgs : EventArgs
        {
            public VisibilityChangedEventArgs(VisibilitySettings visibilitySettings)
            {
                VisibilitySettings = visibilitySettings;
            }


            public VisibilitySettings VisibilitySettings { get; }
        }


        /// <summary>
        /// Flag set describing which sections, sides and layers apply to a part. Every flag
        /// defaults to true except IsOnlyOpeningVisible and IsModification. Because the
        /// parameterless constructor is private, instances come only from the metadata constructor
        /// or GetWithAllSetToVisible.
        /// </summary>
        public class VisibilitySettings
        {
            /// <summary>
            /// Lazily filled cache for GetWithAllSetToVisible; once set, every later call returns
            /// this same object.
            /// </summary>
            private static VisibilitySettings _allVisible = null;
            /// <summary>
            /// These side flags are read by ChangeSettingsVisibility only for the free-end
            /// settings.
            /// </summary>
            public bool IsInnerSheathingVisible { get; set; } = true;
            public bool IsOuterSheathingVisible { get; set; } = true;
            public bool IsFirstLayerVisible { get; set; } = true;
            public bool IsSecondLayerVisible { get; set; } = true;
            /// <summary>
            /// IsSheathingDimensionsVisible and IsDivisionProfileVisible are not read by
            /// ChangeSettingsVisibility; they matter only to VisibilityChanged listeners.
            /// </summary>
            public bool IsSheathingDimensionsVisible { get; set; } = true;
            public bool IsSheathingLayoutVisible { get; set; } = true;
            public bool IsDivisionProfileVisible { get; set; } = true;
            public bool IsMarkSettingsVisible { get; set; } = true;
            public bool IsOpeningVisible { get; set; } = true;

            /// <summary>
            /// This group through IsStartEndConnectionVisible, plus the four corner flags below, is
            /// not read by ChangeSettingsVisibility. That method uses the butt-end, long-end,
            /// start/end-start, start/end-end and free flags instead.
            /// </summary>
            public bool IsLConnectionVisible { get; set; } = true;
            public bool IsVConnectionVisible { get; set; } = true;
            public bool IsTConnectionVisible { get; set; } = true;
            public bool IsEndConnectionVisible { get; set; } = true;
            public bool IsStartEndConnectionVisible { get; set; } = true;
            public bool IsStartEndStartConnectionVisible { get; set; } = true;
            public bool IsStartEndEndConnectionVisible { get; set; } = true;
            public bool IsFreeStartConnectionVisible { get; set; } = true;
            public bool IsFreeEndConnectionVisible { get; set; } = true;

            public bool IsLConnectionInnerCornerVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerVisible { get; set; } = true;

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
            /// Set only by HideAllExceptOpening and copied by ChangeSettingsVisibility into
            /// IsOnlyOpeningsModification on both sides.
            /// </summary>
            public bool IsOnlyOpeningVisible { get; set; }
            /// <summary>
            /// True only for instances built from part metadata.
            /// </summary>
            public bool IsModification { get; set; } = false;


            private VisibilitySettings()
            {
            }

            /// <summary>
            /// Derives the flags from one part layer. Side and layer are each mutually exclusive:
            /// an exterior first-layer part gives outer and first true, inner and second false.
            /// Each connection flag comes from the matching query on the metadata, while the
            /// layout, mark, opening, dimension and division profile flags keep their default true.
            /// </summary>
            public VisibilitySettings(PartLayerMetadata partLayerMetadata)
            {
                IsModification = true;
                IsInnerSheathingVisible = !partLayerMetadata.IsExterior;
                IsOuterSheathingVisible = partLayerMetadata.IsExterior;
                IsFirstLayerVisible = partLayerMetadata.IsFirstLayer;
                IsSecondLayerVisible = !partLayerMetadata.IsFirstLayer;

                IsLConnectionVisible = partLayerMetadata.IsPartOnWallWithLConnection();
                IsVConnectionVisible = partLayerMetadata.IsPartOnWallWithVConnection();
                IsTConnectionVisible = partLayerMetadata.IsPartOnWallWithTConnection();
                IsEndConnectionVisible = partLayerMetadata.IsPartOnWallWithAnyEndConnection();
                IsStartEndConnectionVisible = partLayerMetadata.IsPartOnWallWithStartOrEndConnection();
                IsStartEndStartConnectionVisible = partLayerMetadata.IsPartOnWallWithStartConnection();
                IsStartEndEndConnectionVisible = partLayerMetadata.IsPartOnWallWithEndConnection();
                IsFreeStartConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeStartConnection();
                IsFreeEndConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeEndConnection();

                IsLConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerLConnection();
                IsLConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerLConnection();
                IsVConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerVConnection();
                IsVConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerVConnection();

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
            /// Returns one shared instance, building it on the first call. Because the properties
            /// are settable, changing a flag on the returned object changes it for every holder,
            /// including each new view model through _visibility's initializer. Flags that must
            /// differ need their own instance from the metadata constructor.
            /// </summary>
            public static VisibilitySettings GetWithAllSetToVisible()
            {
                VisibilitySettings visibilitySettings = _allVisible;

                if (visibilitySettings == null)
                {
                    // The assignments below set every flag to true, leaving IsOnlyOpeningVisible
                    // and IsModification false.
                    visibilitySettings = new VisibilitySettings();

                    visibilitySettings.IsInnerSheathingVisible = true;
                    visibilitySettings.IsOuterSheathingVisible = true;
                    visibilitySettings.IsFirstLayerVisible = true;
                    visibilitySettings.IsSecondLayerVisible = true;
                    visibilitySettings.IsSheathingDimensionsVisible = true;
                    visibilitySettings.IsSheathingLayoutVisible = true;
                    visibilitySettings.IsDivisionProfileVisible = true;
                    visibilitySettings.IsMarkSettingsVisible = true;
                    visibilitySettings.IsOpeningVisible = true;
                    visibilitySettings.IsLConnectionVisible = true;
                    visibilitySettings.IsVConnectionVisible = true;
                    visibilitySettings.IsTConnectionVisible = true;
                    visibilitySettings.IsEndConnectionVisible = true;
                    visibilitySettings.IsStartEndConnectionVisible = true;
                    visibilitySettings.IsStartEndStartConnectionVisible = true;
                    visibilitySettings.IsStartEndEndConnectionVisible = true;
                    visibilitySettings.IsFreeStartConnectionVisible = true;
                    visibilitySettings.IsFreeEndConnectionVisible = true;
                    visibilitySettings.IsLConnectionInnerCornerVisible = true;
                    visibilitySettings.IsLConnectionOuterCornerVisible = true;
                    visibilitySettings.IsVConnectionInnerCornerVisible = true;
                    visibilitySettings.IsVConnectionOuterCornerVisible = true;
                    visibilitySettings.IsLConnectionInnerCornerButtEndVisible = true;
                    visibilitySettings.IsLConnectionInnerCornerLongEndVisible = true;
                    visibilitySettings.IsLConnectionOuterCornerButtEndVisible = true;
                    visibilitySettings.IsLConnectionOuterCornerLongEndVisible = true;
                    visibilitySettings.IsVConnectionInnerCornerButtEndVisible = true;
                    visibilitySettings.IsVConnectionInnerCornerLongEndVisible = true;
                    visibilitySettings.IsVConnectionOuterCornerButtEndVisible = true;
                    visibilitySettings.IsVConnectionOuterCornerLongEndVisible = true;
                    visibilitySettings.IsTConnectionButtEndVisible = true;
                    visibilitySettings.IsTConnectionLongEndVisible = true;

                    // Cached only after all flags have been assigned.
                    _allVisible = visibilitySettings;
                }

                return visibilitySettings;
            }

            /// <summary>
            /// Leaves IsInnerSheathingVisible, IsOuterSheathingVisible and both layer flags as they
            /// were, so the side and layer chosen earlier still decide which opening settings show.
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


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        #region IsModified

        public bool IsPedefinedConfig { get; set; }
        #endregion //IsModified
        #endregion //INotifyPropertyChanged


        /// <summary>
        /// Saves the configuration to name.xml in the sheathing config folder, or to
        /// ConfigurationName.xml when name is null, empty or whitespace. Example: passing
        /// "Exterior" writes Exterior.xml even if ConfigurationName differs. Returns false on any
        /// exception from the folder or serialization steps, and true otherwise.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                // Refreshes layout type info from the current document before writing so the file
                // carries it. This call swallows its own errors, so a failure there does not stop
                // the save.
                UpdateDivisionProfileInfo();

                string path = GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
                // Creates the folder on first save so serialization does not fail on a missing
                // directory.
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);

                if (string.IsNullOrWhiteSpace(name))
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, $"{ConfigurationName}.xml"));
                else
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, $"{name}.xml"));

            }
            catch
            {
                // Any failure is reported only through this false result; the exception itself is
                // discarded.
                return false;
            }



            return true;
        }

        /// <summary>
        /// Opens the configuration dialog for this view model type and maps its nullable result:
        /// only true becomes Succeeded, while false or no value becomes Cancelled.
        /// </summary>
        public static Autodesk.Revit.UI.Result ShowPartConfigurationWindow(UIApplication uiApp)
        {
            bool? result =  TMainWindow2PartOrSheathingConfigurationShower.ShowForm<SheathingConfigurationVM>(uiApp, null);


            if (result.HasValue && result.Value)
            {
                return Result.Succeeded;
            }
            else
                return Result.Cancelled;
        }

        /// <summary>
        /// Calls UpdateTypeInfo on the four layout layers with the static document, in order inner
        /// first, inner second, outer first, outer second. All four share one try block, so an
        /// exception on one layer skips the layers after it, and the error is swallowed.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            try
            {
                SheatingLayoutSettings.InnerSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.InnerSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);

                SheatingLayoutSettings.OuterSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.OuterSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
            }
            catch 
            {
            }

        }

        /// <summary>
        /// Loads name.xml from the same folder Persist writes to. Returns null when reading fails
        /// or the loaded object is not a SheathingConfigurationVM, so callers must check for null.
        /// </summary>
        internal static SheathingConfigurationVM Get(string name)
        {
            try
            {
                return ApplicationData
                    .DeserializeXmlFromPath(typeof(SheathingConfigurationVM), Path.Combine(GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath(), name + ".xml"), false)
                    as SheathingConfigurationVM;

            }
            catch 
            {
            }

            // Reached only after an exception, because the success path returns inside the try.
            return null;
        }
    }


}
