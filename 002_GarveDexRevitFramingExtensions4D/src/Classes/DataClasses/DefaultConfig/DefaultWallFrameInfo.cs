/*
 * Holds the default framing connection settings for wall ends and junctions, and answers which
 * connection configuration and frame end type apply to a given wall join kind. Most per-join
 * configurations are created lazily from a few base configurations: FConnectionConfig for free
 * ends, LConnectionConfig for corners, VConnectionConfig for V joins and TConnectionConfig for
 * tees. A property that is derived this way keeps its own instance once it has been read, so later
 * edits to the base object do not reach it. ShouldSerialize methods and XmlIgnore keep several of
 * these derived properties out of XML, and the collection properties rebuild missing parts on
 * read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Inherits the shared frame settings from CommonFrameInfo and adds the per-join connection
    /// setup for walls.
    /// </summary>
    public class DefaultWallFrameInfo : CommonFrameInfo
    {
        #region T Definition
        /// <summary>
        /// Base tee connection, and the seed for the default entry of TConnectionConfiguration. It
        /// is excluded from XML by ShouldSerializeTConnectionConfig, so after loading it is a fresh
        /// default and the persisted tee setup lives in TConnectionConfiguration.
        /// </summary>
        public RotatableConnectionBase TConnectionConfig { get; set; } = new RotatableConnectionBase();
        #endregion

        #region L Definition
        /// <summary>
        /// Backing fields for the Rotate180 flags; the flags are XmlIgnore, so they reset to false
        /// on every load.
        /// </summary>
        private bool _rotate180F;
        private bool _rotate180T;
        private bool _rotate180V;
        /// <summary>
        /// Holds the legacy free-end type written through FreeJoinType; the FreeJoinType getter
        /// copies it into FConnectionConfig when that config still has the _0Y0X0Z placeholder.
        /// </summary>
        private FrameEndType _FreeJoinType;
        private FrameEndType _VEndType;
        /// <summary>
        /// Each null backing field below means the value has not been derived yet; its getter fills
        /// it from a base configuration the first time it is read.
        /// </summary>
        private RotatableConnectionBase _lConnectionConfigInternal;
        private RotatableConnectionBase _vConnectionConfigInternal;
        private RotatableConnectionBase _fStartConnectionConfig;
        private RotatableConnectionBase _fLInnerConnectionConfig;
        private RotatableConnectionBase _fLOuterConnectionConfig;
        private RotatableConnectionBase _fTConnectionConfig;
        private FTConnectionConfiguration _fTConnectionConfiguration;
        private RotatableConnectionBase _fWindowStartConnectionConfig;
        private RotatableConnectionBase _fWindowEndConnectionConfig;
        private RotatableConnectionBase _fSplittedStartConnectionConfig;
        private RotatableConnectionBase _fSplittedEndConnectionConfig;
        private TConnectionConfiguration _tConnectionConfiguration;
        private LConnectionConfigurations _lConnectionConfigurations;
        private VConnectionConfigurations _vConnectionConfigurations;
        private RotatableConnectionBase _vConnectionConfigFreeInner;
        private RotatableConnectionBase _vConnectionConfigFreeOutter;

        /// <summary>
        /// Defaults to true for new configurations and for XML that lacks the element.
        /// </summary>
        public bool InsertRidgeStuds { get; set; } = true;
        /// <summary>
        /// Root free-end configuration that most F-type properties are derived from. Set this
        /// before reading any derived property, because a derived property that has already been
        /// read keeps its own instance.
        /// </summary>
        public RotatableConnectionBase FConnectionConfig { get; set; } = new RotatableConnectionBase();

        /// <summary>
        /// XmlSerializer honours ShouldSerialize{Property}, so returning false keeps
        /// FLInnerConnectionConfig out of the XML; it is reached through
        /// LConnectionConfigurations.FreeLInner instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFLInnerConnectionConfig() { return false; }
        public RotatableConnectionBase FLInnerConnectionConfig
        {
            get
            {
                // First read clones FConnectionConfig through ObjectCopier.CloneXML, so later
                // changes to this value do not touch the free-end base.
                if (_fLInnerConnectionConfig == null)
                    _fLInnerConnectionConfig = ObjectCopier.CloneXML(FConnectionConfig);
                return _fLInnerConnectionConfig;
            }
            set
            {
                _fLInnerConnectionConfig = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFLOuterConnectionConfig() { return false; }
        public RotatableConnectionBase FLOuterConnectionConfig
        {
            get
            {
                // Same lazy CloneXML of FConnectionConfig as the inner variant, but stored
                // separately so inner and outer free corners can be edited independently.
                if (_fLOuterConnectionConfig == null)
                    _fLOuterConnectionConfig = ObjectCopier.CloneXML(FConnectionConfig);
                return _fLOuterConnectionConfig;
            }
            set
            {
                _fLOuterConnectionConfig = value;
            }
        }

        /// <summary>
        /// Keeps FTConnectionConfig out of XML; the persisted free-tee data is
        /// FTConnectionConfiguration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFTConnectionConfig() { return false; }
        public RotatableConnectionBase FTConnectionConfig
        {
            get
            {
                // Uses the RotatableConnectionBase constructor that takes FConnectionConfig,
                // rather than CloneXML, to seed the free-tee config.
                if (_fTConnectionConfig == null)
                    _fTConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                return _fTConnectionConfig;
            }
            set
            {
                _fTConnectionConfig = value;
            }
        }

        public FTConnectionConfiguration FTConnectionConfiguration
        {
            get
            {
                // When nothing was set or loaded, builds a configuration whose single entry,
                // marked IsDefault, points at FTConnectionConfig, the same instance returned by
                // that property.
                if (_fTConnectionConfiguration == null)
                {
                    _fTConnectionConfiguration =
                        new FTConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = FTConnectionConfig, IsDefault = true } }
                        };
                }

                // Repairs data that was loaded with a missing or empty list, so PickConfig and
                // GetAllConfigurations always have a default entry to work with. For example, XML
                // holding an empty ConfigsByWallType comes back with one entry built from
                // FTConnectionConfig.
                if (_fTConnectionConfiguration.ConfigsByWallType == null)
                    _fTConnectionConfiguration.ConfigsByWallType = new List<ConnectionConfigAndSelectedWallTypes>();
                if (_fTConnectionConfiguration.ConfigsByWallType.Count == 0)
                    _fTConnectionConfiguration.ConfigsByWallType
                        .Add(new ConnectionConfigAndSelectedWallTypes() { Configuration = FTConnectionConfig, IsDefault = true });

                return _fTConnectionConfiguration;
            }
            set
            {
                // Assigning null is allowed; the next read rebuilds the default configuration.
                _fTConnectionConfiguration = value;
            }
        }

        /// <summary>
        /// Not persisted: after each load it is rebuilt from the current FConnectionConfig the
        /// first time it is read.
        /// </summary>
        [XmlIgnore]
        public RotatableConnectionBase FWindowStartConnectionConfig
        {
            get
            {
                if (_fWindowStartConnectionConfig == null)
                    _fWindowStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                return _fWindowStartConnectionConfig;
            }
            set
            {
                _fWindowStartConnectionConfig = value;
            }
        }

        /// <summary>
        /// Not persisted either; it is derived from FConnectionConfig independently of the window
        /// start config.
        /// </summary>
        [XmlIgnore]
        public RotatableConnectionBase FWindowEndConnectionConfig
        {
            get
            {
                if (_fWindowEndConnectionConfig == null)
                    _fWindowEndConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                return _fWindowEndConnectionConfig;
            }
            set
            {
                _fWindowEndConnectionConfig = value;
            }
        }

        /// <summary>
        /// Persisted, unlike the window configs. It is derived from FConnectionConfig only when it
        /// is still null after construction or loading.
        /// </summary>
        public RotatableConnectionBase FSplittedStartConnectionConfig
        {
            get
            {
                if (_fSplittedStartConnectionConfig == null)
                    _fSplittedStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                return _fSplittedStartConnectionConfig;
            }
            set
            {
                _fSplittedStartConnectionConfig = value;
            }
        }

        /// <summary>
        /// Persisted end-side counterpart of FSplittedStartConnectionConfig, with the same lazy
        /// seeding from FConnectionConfig.
        /// </summary>
        public RotatableConnectionBase FSplittedEndConnectionConfig
        {
            get
            {
                if (_fSplittedEndConnectionConfig == null)
                    _fSplittedEndConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                return _fSplittedEndConnectionConfig;
            }
            set
            {
                _fSplittedEndConnectionConfig = value;
            }
        }

        /// <summary>
        /// The method name matches TConnectionConfig, so it is that base tee property, not
        /// TConnectionConfiguration below, that is left out of XML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTConnectionConfig() { return false; }
        public TConnectionConfiguration TConnectionConfiguration
        {
            get
            {
                // Only a null value is replaced by a default built around TConnectionConfig.
                // Unlike FTConnectionConfiguration, a loaded object with a null or empty
                // ConfigsByWallType is returned unchanged.
                if (_tConnectionConfiguration == null)
                {
                    _tConnectionConfiguration = new TConnectionConfiguration()
                    {
                        ConfigsByWallType = new List<TConnectionConfigAndSelectedWallTypes>()
                        {
                            new TConnectionConfigAndSelectedWallTypes() { TConfiguration = TConnectionConfig, IsDefault = true  }
                        }
                    };
                }
                return _tConnectionConfiguration;
            }
            set
            {
                _tConnectionConfiguration = value;
            }
        }

        /// <summary>
        /// Outer corner base config, created eagerly so LConnectionConfigInternal and
        /// LConnectionConfigurations always have a source to copy or reference.
        /// </summary>
        private RotatableConnectionBase _lConnectionConfig = new RotatableConnectionBase();

        /// <summary>
        /// Keeps LConnectionConfig out of XML; its persisted form is the LOuter entry of
        /// LConnectionConfigurations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLConnectionConfig() { return false; }
        public RotatableConnectionBase LConnectionConfig
        {
            get => _lConnectionConfig;
            set => _lConnectionConfig = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLConnectionConfigInternal() { return false; }
        public RotatableConnectionBase LConnectionConfigInternal
        {
            get
            {
                // The inner corner is cloned from LConnectionConfig on first read, so it starts
                // equal to the outer corner but is edited separately.
                if (_lConnectionConfigInternal == null)
                    _lConnectionConfigInternal = ObjectCopier.CloneXML(LConnectionConfig); ;
                return _lConnectionConfigInternal;
            }
            set
            {
                _lConnectionConfigInternal = value;
            }
        }

        public LConnectionConfigurations LConnectionConfigurations
        {
            get
            {
                // On first build, LInner references the cloned LConnectionConfigInternal and
                // LOuter references the LConnectionConfig instance itself. The free corners
                // reference FLInnerConnectionConfig and FLOuterConnectionConfig, and building them
                // triggers their lazy clones.
                if (_lConnectionConfigurations == null)
                    _lConnectionConfigurations = new LConnectionConfigurations()
                    {
                        LInner = new LConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = LConnectionConfigInternal, IsDefault = true } }
                        },
                        LOuter = new LConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = LConnectionConfig, IsDefault = true } }
                        },
                        FreeLInner = new LConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = FLInnerConnectionConfig, IsDefault = true } }
                        },
                        FreeLOuter = new LConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = FLOuterConnectionConfig, IsDefault = true } }
                        },
                    };
                // Data loaded without the free-corner slots gets them rebuilt here from the
                // free-end clones; LInner and LOuter are not repaired in this way.
                if (_lConnectionConfigurations.FreeLInner == null)
                {
                    _lConnectionConfigurations.FreeLInner = new LConnectionConfiguration()
                    {
                        ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                            { new ConnectionConfigAndSelectedWallTypes() { Configuration = FLInnerConnectionConfig, IsDefault = true } }
                    };
                }

                // Same repair for the outer free corner, so GetLConnectionConfig for FLE has a
                // configuration to pick from.
                if (_lConnectionConfigurations.FreeLOuter == null)
                {
                    _lConnectionConfigurations.FreeLOuter = new LConnectionConfiguration()
                    {
                        ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                            { new ConnectionConfigAndSelectedWallTypes() { Configuration = FLOuterConnectionConfig, IsDefault = true } }
                    };
                }

                return _lConnectionConfigurations;
            }

            set
            {
                _lConnectionConfigurations = value;
            }
        }


        /// <summary>
        /// Keeps VConnectionConfig out of XML; it reaches the file through the LOuter slot of
        /// VConnectionConfigurations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVConnectionConfig() { return false; }
        public RotatableConnectionBase VConnectionConfig
        {
            // Backed by _vConnectionConfig, declared further down. Field initializers run before
            // any property can be read, so the field is never null here unless set to null.
            get => _vConnectionConfig;
            set => _vConnectionConfig = value;
        }

        public VConnectionConfigurations VConnectionConfigurations
        {
            get
            {
                // Built only when null. Reading VConnectionConfigInternal and the two free V
                // properties here creates them from VConnectionConfig, and the new object keeps
                // references to those same instances.
                if (_vConnectionConfigurations == null)
                    _vConnectionConfigurations = new VConnectionConfigurations()
                    {
                        LInner = new VConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = VConnectionConfigInternal, IsDefault = true } }
                        },
                        LOuter = new VConnectionConfiguration()
                        {
                            ConfigsByWallType
                                = new List<ConnectionConfigAndSelectedWallTypes>()
                                { new ConnectionConfigAndSelectedWallTypes() { Configuration = VConnectionConfig, IsDefault = true } }
                        },
                        VConnectionConfigFreeInner = VConnectionConfigFreeInner,
                        VConnectionConfigFreeOuter = VConnectionConfigFreeOutter,
                    };

                return _vConnectionConfigurations;
            }

            set
            {
                _vConnectionConfigurations = value;
            }
        }

        /// <summary>
        /// Always reports _CustomJoin and ignores assignments, so SetFrameEndType for V changes
        /// nothing.
        /// </summary>
        public FrameEndType VEndType { get => FrameEndType._CustomJoin; set { } }
        /// <summary>
        /// Backed by _copeBeams in the F region, which defaults to true.
        /// </summary>
        public bool CopeBeams
        {
            get
            {
                return _copeBeams;
            }
            set
            {
                _copeBeams = value;
            }
        }

        /// <summary>
        /// Used for for Totaly F end for backward compatability.
        /// New F Types uses  xxConnectionConfig.ConnectionJoinType
        /// </summary>
        [System.Obsolete("Used for for Totaly F end for backward compatability. New F Types uses  xxConnectionConfig.ConnectionJoinType")]
        public FrameEndType FreeJoinType
        {
            // The getter may write to FConnectionConfig: a config still carrying _0Y0X0Z takes the
            // legacy _FreeJoinType value, so old data that stored only FreeJoinType keeps its end
            // type on first read.
            get
            {
                //Backward compatibilyty problem overcome.
                //New F Types uses  xxConnectionConfig.ConnectionJoinType
                if (FConnectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
                    FConnectionConfig.ConnectionJoinType = _FreeJoinType;

                return FConnectionConfig.ConnectionJoinType;
            }
            set
            {
                // Writes both stores, so the legacy field and FConnectionConfig agree after a set.
                _FreeJoinType = value;
                FConnectionConfig.ConnectionJoinType = value;
            }
        }

        /// <summary>
        /// Fixed at _CustomJoin; the empty setter makes assignments do nothing.
        /// </summary>
        public TJoinType TJoinType { get => TJoinType._CustomJoin; set { } }


        /// <summary>
        /// Corner end types are fixed; the actual corner geometry comes from
        /// LConnectionConfigurations.
        /// </summary>
        public FrameEndType LJoinType { get { return FrameEndType._CustomJoin; } }

        public FrameEndType LJoinTypeInternal { get { return FrameEndType._CustomJoin; } }


        /// <summary>
        /// Rotation flags are runtime only and are never written to XML.
        /// </summary>
        [XmlIgnore]
        public bool Rotate180L { get; set; } = false;

        [XmlIgnore]
        public bool Rotate180F
        {
            get { return _rotate180F; }
            set { _rotate180F = value; }
        }

        [XmlIgnore]
        public bool Rotate180T
        {
            get => _rotate180T;
            set => _rotate180T = value;
        }

        [XmlIgnore]
        public bool Rotate180V
        {
            get => _rotate180V;
            set => _rotate180V = value;
        }

        #endregion

        #region F Definition
        /// <summary>
        /// Backing field for CopeBeams; new and loaded instances start with coping enabled unless
        /// the stored value says otherwise.
        /// </summary>
        private bool _copeBeams = true;
        #endregion

        /// <summary>
        /// Persisted start-of-free-end config, seeded from FConnectionConfig the first time it is
        /// read while still null.
        /// </summary>
        public RotatableConnectionBase FStartConnectionConfig
        {
            get
            {
                if (_fStartConnectionConfig == null)
                    _fStartConnectionConfig = new RotatableConnectionBase(FConnectionConfig);
                return _fStartConnectionConfig;
            }
            set
            {
                _fStartConnectionConfig = value;
            }
        }

        #region V Definition

        public RotatableConnectionBase VConnectionConfigInternal
        {
            get
            {
                // Derived from VConnectionConfig with the copying constructor, then used as the
                // LInner entry of a newly built VConnectionConfigurations.
                if (_vConnectionConfigInternal == null)
                    _vConnectionConfigInternal = new RotatableConnectionBase(VConnectionConfig);
                return _vConnectionConfigInternal;
            }
            set
            {
                _vConnectionConfigInternal = value;
            }
        }
        /// <summary>
        /// Created eagerly so the V-derived getters always have a source object.
        /// </summary>
        private RotatableConnectionBase _vConnectionConfig = new RotatableConnectionBase();

        /// <summary>
        /// Free V configs are kept out of XML as standalone properties; VConnectionConfigurations
        /// carries them as VConnectionConfigFreeInner and VConnectionConfigFreeOuter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVConnectionConfigFreeInner() { return false; }
        public RotatableConnectionBase VConnectionConfigFreeInner
        {
            get
            {
                if (_vConnectionConfigFreeInner == null)
                    _vConnectionConfigFreeInner = new RotatableConnectionBase(VConnectionConfig);
                return _vConnectionConfigFreeInner;
            }
            set
            {
                _vConnectionConfigFreeInner = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVConnectionConfigFreeOutter() { return false; }
        public RotatableConnectionBase VConnectionConfigFreeOutter
        {
            get
            {
                // Seeded from VConnectionConfig independently of the free-inner config, so the two
                // can diverge.
                if (_vConnectionConfigFreeOutter == null)
                    _vConnectionConfigFreeOutter = new RotatableConnectionBase(VConnectionConfig);
                return _vConnectionConfigFreeOutter;
            }
            set
            {
                _vConnectionConfigFreeOutter = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns a new instance each call with every default from the initializers; derived
        /// configs are created only when first read.
        /// </summary>
        public static DefaultWallFrameInfo GetDefaultFramingConfig()
        {
            return new DefaultWallFrameInfo();
        }

        /// <summary>
        /// Named join kinds map directly to a property. Other values are sorted by the IsVJoin and
        /// IsFJoin extensions: V-like joins get VEndType, F-like joins get the JoinType of their
        /// own connection config, and anything else falls back to FreeJoinType.
        /// </summary>
        public FrameEndType GetFrameEndType(WallJoinType wallJoinType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.L:
                    return LJoinType;
                case WallJoinType.LI:
                    return LJoinTypeInternal;
                case WallJoinType.F:
                    return FreeJoinType;
                case WallJoinType.V:
                    return VEndType;
                default:

                    if (wallJoinType.IsVJoin())
                    {
                        return VEndType;
                    }
                    else if (wallJoinType.IsFJoin())
                    {
                        // Goes through the private helper, which can replace a _0Y0X0Z placeholder
                        // on that config before returning it.
                        return GetFrameEndType(GetFConnectionConfig(wallJoinType));
                    }
                    else
                    {
                        return FreeJoinType;
                    }
            }
        }

        /// <summary>
        /// F writes the legacy FreeJoinType and FConnectionConfig; V reaches VEndType, whose setter
        /// discards the value.
        /// </summary>
        public void SetFrameEndType(WallJoinType wallJoinType, FrameEndType endType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.F:
                    FreeJoinType = endType;
                    break;
                case WallJoinType.V:
                    VEndType = endType;
                    break;
            }

            // F-like kinds also store the type on their own connection config. Kinds that
            // GetFConnectionConfig does not map give null, which the helper skips.
            if (wallJoinType.IsFJoin())
            {
                SetFrameEndType(GetFConnectionConfig(wallJoinType), endType);
            }
        }

        /// <summary>
        /// Reading these properties triggers their lazy creation, so a lookup can add configs to
        /// the object. Values that are not listed return null.
        /// </summary>
        public RotatableConnectionBase GetFConnectionConfig(WallJoinType freeJoinType)
        {
            switch (freeJoinType)
            {
                case WallJoinType.F:
                    return FConnectionConfig;
                case WallJoinType.FTS:
                    return FStartConnectionConfig;
                case WallJoinType.FE:
                    return FSplittedEndConnectionConfig;
                case WallJoinType.FS:
                    return FSplittedStartConnectionConfig;
                case WallJoinType.FLI:
                case WallJoinType.FLE:
                    // Both free-corner kinds delegate to LConnectionConfigurations with the join
                    // kind itself and a null second argument.
                    return LConnectionConfigurations.GetLConnectionConfig(freeJoinType, null);
                case WallJoinType.FTI:
                    // The free tee is resolved by PickConfig with null, rather than by reading
                    // FTConnectionConfig directly.
                    return FTConnectionConfiguration.PickConfig(null);
                case WallJoinType.FWS:
                    return FWindowStartConnectionConfig;
                case WallJoinType.FWE:
                    return FWindowEndConnectionConfig;
                default:
                    return null;

            }
        }

        /// <summary>
        /// The _0Y0X0Z placeholder is replaced for good with the tool-specific default: _1Y0X when
        /// GLOBAL_STATE reports the wood tool, otherwise _1Y0XMetal. Later reads then return the
        /// stored value without checking the tool again.
        /// </summary>
        private static FrameEndType GetFrameEndType(RotatableConnectionBase connectionConfig)
        {
            if (connectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
            {
                if (GLOBAL_STATE.IsWoodTool())
                    connectionConfig.ConnectionJoinType = FrameEndType._1Y0X;
                else
                    connectionConfig.ConnectionJoinType = FrameEndType._1Y0XMetal;
            }

            return connectionConfig.ConnectionJoinType;
        }

        private static void SetFrameEndType(RotatableConnectionBase connectionConfig, FrameEndType endType)
        {
            if (connectionConfig != null)
                connectionConfig.ConnectionJoinType = endType;
        }

        /// <summary>
        /// Returns half of the end framing's left-to-right dimension, for example 0.25 when the
        /// symbol measures 0.5, and 0 when no framing symbol applies or the lookup fails.
        /// </summary>
        public double GetSideFamilySymbolOffset(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame totalFrame)
        {
            GetWallEndFramingSymbol(wallJoinType, doc, frameHostProfile, totalFrame, out double y);

            return y / 2;
        }
        private void GetWallEndFramingSymbol(WallJoinType wallJoinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame,
          out double dimensionInLeftToRightAxis)
        {
            // Zero is set before the try, so callers get 0 when no config is found, the config has
            // no beams, or the lookup throws before writing a value.
            dimensionInLeftToRightAxis = 0;
            try
            {
                // EndFrameSegment chooses the config for this join kind from this default
                // configuration; the null third argument is passed through unchanged.
                RotatableConnectionBase connectionConfig = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(this, wallJoinType, null);

                // Only configs whose CustomConnection defines beams have a framing symbol to
                // measure.
                if (connectionConfig != null
                    && connectionConfig.CustomConnection.HasDefinedBeams())
                    EndFrameSegment.GetWallEndFramingSymbol(
                        connectionConfig,
                        doc,
                        frame,
                        out dimensionInLeftToRightAxis
                        );
            }
            catch { }
        }


        /// <summary>
        /// Convenience overload that includes tee, start and end configs.
        /// </summary>
        public List<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs()
        {
            return GetAllFrameEndJoinsConnectionConfigs(true, true, true);
        }

        public List<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs(
            bool addT, bool addStart, bool addEnd)
        {
            // The result starts with the window end and then the window start config, followed by
            // free tees, corners, optional start, end and tee groups, and finally V configs.
            List<RotatableConnectionBase> result
                = new List<RotatableConnectionBase>()
                {
                    FWindowEndConnectionConfig,
                    FWindowStartConnectionConfig
                };
            // Reading these collection properties builds or repairs their defaults, so the call
            // itself can add configs to this object.
            result.AddRange(FTConnectionConfiguration.GetAllConfigurations());
            result.AddRange(LConnectionConfigurations.GetAllConfigurations());

            if (addStart)
            {
                result.Add(FStartConnectionConfig);
                result.Add(FSplittedStartConnectionConfig);
            }
            if (addEnd)
            {
                // FConnectionConfig counts as an end config, so it is omitted when addEnd is
                // false.
                result.Add(FConnectionConfig);
                result.Add(FSplittedEndConnectionConfig);
            }
            if (addT)
            {
                result.AddRange(TConnectionConfiguration.GetAllTConfigurationConfigs());
            }
            result.AddRange(VConnectionConfigurations.GetAllConfigurations());
            // RemoveAll drops only null entries; a config that is reachable through two routes
            // stays in the list twice.
            result.RemoveAll(x => x == null);
            return result;
        }
    }
}
