/*
 * Holds the secondary framing export settings as a list of independent frame-type blocks, each
 * with its own element type, stud filter, frame filter and nailing settings. Both classes fill
 * their reference members lazily in getters. A list or block whose fields come back null, for
 * example after deserialization, still yields one default block, empty filters, a nailing setting
 * with 100 mm spacing and a generated Guid. InitNew on the outer class builds a list holding
 * exactly one default block, and changes to the element type and the nailing settings raise
 * property-changed notifications for the bound UI.
 */
using System;
using System.Collections.Generic;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.Repository.DataAccessLayer.Entities.Settings;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Common.DataTransferObjects;
using GarveDex.ElementExtentions;
using GarveDex.Revit.UnitUtilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Sub-configuration for elements written as secondary framing members.
    /// One SecondaryFramingConfiguration can hold multiple independent frame-type blocks;
    /// each block has its own filters and nailing settings.
    /// </summary>
    public class SecondaryFramingConfiguration : UiGroupCaption
    {
        /// <summary>
        /// Starts non-null so the collection initializer in InitNew has a list to add to.
        /// </summary>
        private List<SecondaryFrameConfiguration> _configs = new List<SecondaryFrameConfiguration>();

        /// <summary>
        /// List of frame-type configuration blocks. Each block can have its own filters and nailing settings.
        /// </summary>
        public List<SecondaryFrameConfiguration> Configurations
        {
            get
            {
                // Guard against null after deserialization.
                if (_configs == null)
                {
                    // Only a null list is replaced, and it gets one default block so callers see
                    // at least one block in that case; an empty list is returned as it is.
                    _configs = new List<SecondaryFrameConfiguration>();
                    _configs.Add(SecondaryFrameConfiguration.InitNew());
                }
                return _configs;
            }
            set { _configs = value; }
        }

        public static SecondaryFramingConfiguration InitNew()
        {
            // The braces call Add on the list returned by the getter instead of assigning a new
            // list, so the result holds exactly one default block.
            return new SecondaryFramingConfiguration
            {
                Configurations = { SecondaryFrameConfiguration.InitNew() }
            };
        }
    }

    /// <summary>
    /// A single frame-type export block within the secondary framing configuration.
    /// Each block has its own stud filters, frame filters, and nailing settings.
    /// </summary>
    public class SecondaryFrameConfiguration : UiGroupCaption
    {
        private string _guid;
        private SecondaryFramingElementsType _secondaryFrameElementsAs;
        private MembersFilter _studsFilter = new MembersFilter();
        private MembersFilter _frameFilter = new MembersFilter();
        /// <summary>
        /// The default spacing is 100 mm, converted into internal API units.
        /// </summary>
        private NailingSettingInline _framingNailSettings = NailingSettingInline.InitNew(100.0.DUT_MILLIMETERS_ToApi());

        public string Guid
        {
            get
            {
                // A missing or whitespace id is replaced on first read and kept in the field, so
                // the block's id stays the same for later reads and when saved.
                if (string.IsNullOrWhiteSpace(_guid))
                {
                    _guid = System.Guid.NewGuid().ToString();
                }
                return _guid;
            }
            set { _guid = value; }
        }

        public SecondaryFramingElementsType SecondaryFrameElementsAs
        {
            get { return _secondaryFrameElementsAs; }
            set
            {
                _secondaryFrameElementsAs = value;
                // Notifies bindings so the UI shows the chosen element type.
                OnPropertyChanged(nameof(SecondaryFrameElementsAs));
            }
        }

        public MembersFilter StudsFilter
        {
            get
            {
                if (_studsFilter == null)
                {
                    _studsFilter = new MembersFilter();
                }
                return _studsFilter;
            }
            set { _studsFilter = value; }
        }

        public MembersFilter FrameFilter
        {
            get
            {
                if (_frameFilter == null)
                {
                    _frameFilter = new MembersFilter();
                }
                return _frameFilter;
            }
            set { _frameFilter = value; }
        }

        public NailingSettingInline FramingNailSettings
        {
            get
            {
                if (_framingNailSettings == null)
                {
                    // This fallback matches the field initializer: a fresh setting with a spacing
                    // of 100 mm in API units.
                    _framingNailSettings = NailingSettingInline.InitNew();
                    _framingNailSettings.NailingSpacing = 100.0.DUT_MILLIMETERS_ToApi();
                }
                return _framingNailSettings;
            }
            set
            {
                _framingNailSettings = value;
                OnPropertyChanged(nameof(FramingNailSettings));
            }
        }

        /// <summary>
        /// Returns a block that uses only the field defaults; its Guid is assigned when it is first
        /// read.
        /// </summary>
        public static SecondaryFrameConfiguration InitNew()
        {
            return new SecondaryFrameConfiguration
            {
            };
        }
    }

}
