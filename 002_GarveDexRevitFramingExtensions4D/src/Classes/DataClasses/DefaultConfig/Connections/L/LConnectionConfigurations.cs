using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Revit.UnitUtilities;
using Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.GlobalConstants;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using Prism.Events;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L
{
    /// <summary>
    /// <see cref="RotatableConnectionBase"/> configuration based on host type for all <see cref="FramingJoins.JoinTypes.WallJoinType"/> for L connections.
    /// A user can set different configurations for each host type and select which to use when configuring the beams.
    /// </summary>
    public class LConnectionConfigurations
    {
        #region public

        /// <summary>
        /// L-connection between frame's end wall and the wall it connects to -- limiting surface is the frame's end wall
        /// </summary>
        public LConnectionConfiguration LOuter { get; set; }

        /// <summary>
        /// L-connection between frame's end wall and the wall it connects to -- limiting surface is the connected wall
        /// </summary>
        public LConnectionConfiguration LInner { get; set; }

        /// <summary>
        /// L-connection between frame's end wall and the wall it connects to -- layout is determined by snap point and frame end wall shape; end can stick out or be inside reference plane line
        /// </summary>
        public LConnectionConfiguration FreeLOuter { get; set; }

        /// <summary>
        /// L-connection between frame's end wall and the wall it connects to -- layout is determined by snap point and frame end wall shape; end can stick out or be inside reference plane line
        /// </summary>
        public LConnectionConfiguration FreeLInner { get; set; }

        #endregion
        #region Legacy serialization compatibility properties

        /// <summary>
        /// Legacy property for backwards compatibility with old config files.
        /// Setter populates FreeLInner.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFLInner() => false;

        public RotatableConnectionBase FLInner
        {
            get { return null; }
            set
            {
                if (FreeLInner == null && value != null)
                {
                    FreeLInner = WrapLegacyConfiguration(value);
                }
            }
        }

        /// <summary>
        /// Legacy property for backwards compatibility with old config files.
        /// Setter populates FreeLOuter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFLOuter() => false;

        public RotatableConnectionBase FLOuter
        {
            get { return null; }
            set
            {
                if (FreeLOuter == null && value != null)
                {
                    FreeLOuter = WrapLegacyConfiguration(value);
                }
            }
        }

        private static LConnectionConfiguration WrapLegacyConfiguration(RotatableConnectionBase configuration)
        {
            return new LConnectionConfiguration
            {
                ConfigsByWallType = new List<ConnectionConfigAndSelectedWallTypes>
                {
                    new ConnectionConfigAndSelectedWallTypes
                    {
                        Configuration = configuration,
                        IsDefault = true
                    }
                }
            };
        }

        #endregion

        public LConnectionConfigurations() { }

        #region Methods

        /// <summary>
        /// Gets the configuration depending on <paramref name="freeJoinType"/>.
        /// </summary>
        /// <param name="freeJoinType">The join type of the configuration</param>
        /// <param name="connectedWall"></param>
        /// <returns></returns>
        public RotatableConnectionBase GetLConnectionConfig(WallJoinType freeJoinType, Wall connectedWall)
        {
            switch (freeJoinType)
            {
                case WallJoinType.L:
                    return LOuter.PickConfig(connectedWall);
                case WallJoinType.LI:
                    return LInner.PickConfig(connectedWall);
                case WallJoinType.FLI:
                    return FreeLInner.PickConfig(connectedWall);
                case WallJoinType.FLE:
                    return FreeLOuter.PickConfig(connectedWall);
                default:
                    return null;
            }
        }

        public List<RotatableConnectionBase> GetAllConfigurations()
        {
            var allConfigs = LOuter.GetAllConfigurations();
            allConfigs.AddRange(LInner.GetAllConfigurations());
            allConfigs.AddRange(FreeLOuter.GetAllConfigurations());
            allConfigs.AddRange(FreeLInner.GetAllConfigurations());

            return allConfigs;
        }

        #endregion
    }
}
