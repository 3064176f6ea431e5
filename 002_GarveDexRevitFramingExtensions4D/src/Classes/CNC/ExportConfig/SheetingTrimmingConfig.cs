/*
 * Holds the sheathing trimming settings for CNC export. These are global round-hole and
 * rectangular-hole options, the layers the trimming applies to, and one SheetingTrimmingConfigItem
 * per trimming position. InitNew builds the full default set of eleven positions. AddMissing
 * upgrades a loaded list in a fixed order: it resets a degenerate list, renames obsolete
 * positions, drops the generic OpeningEdges entry, then inserts defaults for absent positions,
 * each next to its neighbour. GetConfigItem is the per-position lookup. Only Perform raises
 * OnPropertyChanged from the UiGroupCaption base; the other setters change values without
 * notification.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Repository.FileStreamExtentions;
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities.Extensions.DoubleExtensionMethods;
using GarveDex.Utilities.Extensions.StringExtensions;
using GarveDex.Utilities.Extentions.ArrayExtensions;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.Revit.UnitUtilities.UnitUtilies;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheetingTrimmingConfig : UiGroupCaption
    {
      

        /// <summary>
        /// A new instance is built on every access, with Perform off. The private constructor
        /// leaves ConfigItems empty, so GetConfigItem returns null for every position on this
        /// object.
        /// </summary>
        public static SheetingTrimmingConfig Empty => new SheetingTrimmingConfig { Perform = false };



        bool _perform = true;
        public bool Perform
        {
            get { return _perform; }
            // Perform is the only property here that notifies; bindings to the other properties do
            // not see changes made in code.
            set { _perform = value; OnPropertyChanged(nameof(Perform)); }
        }



        string _designationDescription;
        public string DesignationDescription { get { return _designationDescription;} set { _designationDescription = value;  } }



        /// <summary>
        /// Defaults to the two layer types from InitNew, each with all five layer indices enabled.
        /// </summary>
        LayersUtilizationConfiguration _validForLayers = LayersUtilizationConfiguration.InitNew();
        public LayersUtilizationConfiguration ValidForLayers { get { return _validForLayers; } set { _validForLayers = value;} }


        private List<SheetingTrimmingConfigItem> _configItems = new List<SheetingTrimmingConfigItem>();
        public List<SheetingTrimmingConfigItem> ConfigItems { get { return _configItems;} set { _configItems = value;} }

        /// <summary>
        /// Each instance gets a fresh GUID string unless the setter overwrites it, for example when
        /// values are assigned on load.
        /// </summary>
        public string Uid { get; set; } = System.Guid.NewGuid().ToString();

        RoundOvelappingHolesOperationType _roundHolesCommandType = RoundOvelappingHolesOperationType.MP;
        public RoundOvelappingHolesOperationType RoundHolesCommandType { get { return _roundHolesCommandType; } set { _roundHolesCommandType = value;} }

        /// <summary>
        /// The default of 200 goes through mmToIntFt. Values assigned through this setter and the
        /// other length setters are expected in that same converted unit.
        /// </summary>
        private double _largeRoundHolesDiameter = 200.mmToIntFt();
        public double LargeRoundHolesDiameter { get { return _largeRoundHolesDiameter; } set { _largeRoundHolesDiameter = value;} }

        RoundOvelappingHolesOperationType _largeRoundHolesCommandType = RoundOvelappingHolesOperationType.MP;
        public RoundOvelappingHolesOperationType LargeRoundHolesCommandType { get { return _largeRoundHolesCommandType; } set { _largeRoundHolesCommandType = value; } }

        RoundOvelappingHolesOperationType _ovelerlappingRoundHolesCommandType = RoundOvelappingHolesOperationType.MP;
        public RoundOvelappingHolesOperationType OvelerlappingRoundHolesCommandType { get { return _ovelerlappingRoundHolesCommandType; } set { _ovelerlappingRoundHolesCommandType = value; } }

        bool _treatRoundEdgeHolesAsInner = false;
        public bool TreatRoundEdgeHolesAsInner { get { return _treatRoundEdgeHolesAsInner; } set { _treatRoundEdgeHolesAsInner = value; } }

        double _nominalSheathingWidth = 2000.mmToIntFt();
        public double NominalSheathingWidth { get { return _nominalSheathingWidth; } set { _nominalSheathingWidth = value; } }


        double _rectangularHoleTrimOverrideSize = 200.mmToIntFt();
        public double RectangularHoleTrimOverrideSize { get { return _rectangularHoleTrimOverrideSize; } set { _rectangularHoleTrimOverrideSize = value; } }

        TrimmingOperationType _rectangularHoleTrimOverrideSizeCommand = TrimmingOperationType.PAF;
        public TrimmingOperationType RectangularHoleTrimOverrideSizeCommand { get { return _rectangularHoleTrimOverrideSizeCommand; } set { _rectangularHoleTrimOverrideSizeCommand = value; } }


        /// <summary>
        /// Code outside the class has to go through InitNew or Empty; an object made by this
        /// constructor alone has no config items.
        /// </summary>
        private SheetingTrimmingConfig() { }


        public static SheetingTrimmingConfig InitNew()
            {
            return new SheetingTrimmingConfig()
            {
                ConfigItems = InitConfigItems(),
            };
            }

        /// <summary>
        /// The resulting order is: the four opening-edge sides, Bottom, Top, Left, Right,
        /// RoundOpenings, SideCutouts, InsideEdges. All items have Perform on and tilt 0.
        /// </summary>
        static List<SheetingTrimmingConfigItem> InitConfigItems()
        {
            return new List<SheetingTrimmingConfigItem>(new SheetingTrimmingConfigItem[]
                    {
                  CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesLeft),
                  CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesRight),
                  CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesBottom),
                  CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesTop),
                  CreateDefaultSheetingBottomSideConfigItem(),
                  CreateDefaultSheetingTopSideConfigItem(),
                  CreateDefaultSheetingLeftSideConfigItem(),
                  CreateDefaultSheetingRightSideConfigItem(),
                  CreateDefaultSheetingHolesConfigItem(),
                  CreateDefaultSheetingSideHolesConfigItem(),
                  CreateDefaultInternalSheathingSideHolesConfigItem(),
                    });
        }

        internal void AddMissing()
        {
            // On an empty list, All returns true without running the lambda, so ConfigItems[0] is
            // not read and the defaults replace the list. A list with a single item is also
            // replaced. So is a list whose items all share one position.
            if(ConfigItems.All(x=>ConfigItems[0].Position == x.Position))
            {
                ConfigItems = InitConfigItems();
            }
            // Renaming runs before the removal below, so items stored as OpeningEdges_Nr1 become
            // OpeningEdges and are then dropped.
            MapObsoleteMembersByNew();

            // always Remove OpeningEdges
            ConfigItems.RemoveAll(x => x.Position == SheetingTrimmingPosition.OpeningEdges);


            // ADD missing
            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.OpeningEdgesLeft))
                ConfigItems.Insert(0, CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesLeft));

            // Each insert goes right after its predecessor. The step before guarantees that
            // predecessor is present, either loaded or just inserted. Example: if OpeningEdgesLeft
            // sits at index 3 and Right is missing, Right is inserted at 4.
            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.OpeningEdgesRight))
                ConfigItems.Insert(ConfigItems.FindIndex(x=> x.Position == SheetingTrimmingPosition.OpeningEdgesLeft) + 1, CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesRight));

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.OpeningEdgesBottom))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.OpeningEdgesRight) + 1, CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesBottom));

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.OpeningEdgesTop))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.OpeningEdgesBottom) + 1, CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition.OpeningEdgesTop));

            // When inserted here, the outer edges follow the order Left, Right, Bottom, Top.
            // InitConfigItems lists Bottom and Top before Left and Right.
            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.Left))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.OpeningEdgesTop) + 1, CreateDefaultSheetingLeftSideConfigItem());

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.Right))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.Left) + 1, CreateDefaultSheetingRightSideConfigItem());

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.Bottom))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.Right) + 1, CreateDefaultSheetingBottomSideConfigItem());

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.Top))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.Bottom) + 1, CreateDefaultSheetingTopSideConfigItem());

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.RoundOpenings))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.Top) + 1, CreateDefaultSheetingHolesConfigItem());

            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.SideCutouts))
                ConfigItems.Insert(ConfigItems.FindIndex(x => x.Position == SheetingTrimmingPosition.RoundOpenings) + 1, CreateDefaultSheetingSideHolesConfigItem());

            // InsideEdges is appended at the end rather than placed after SideCutouts.
            if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.InsideEdges))
                ConfigItems.Add(CreateDefaultInternalSheathingSideHolesConfigItem());

        }

        /// <summary>
        /// Only one new position receives each old entry. SheetingEnds_Nr2 becomes Bottom and
        /// SheetingSides_Nr3 becomes Left. AddMissing then fills Top and Right with defaults, so
        /// they do not inherit the old settings. If a list already holds Left as well as
        /// SheetingSides_Nr3, two Left items remain after this step.
        /// </summary>
        private void MapObsoleteMembersByNew()
        {
            foreach ( var cfgItem in ConfigItems)
            {
                switch(cfgItem.Position)
                {
                    case SheetingTrimmingPosition.OpeningEdges_Nr1:
                        cfgItem.Position = SheetingTrimmingPosition.OpeningEdges;
                    break;
                    case SheetingTrimmingPosition.SheetingEnds_Nr2:
                        cfgItem.Position = SheetingTrimmingPosition.Bottom;
                        break;
                    case SheetingTrimmingPosition.SheetingSides_Nr3:
                        cfgItem.Position = SheetingTrimmingPosition.Left;
                        break;
                    case SheetingTrimmingPosition.SheetingHoles_Nr4:
                        cfgItem.Position = SheetingTrimmingPosition.RoundOpenings;
                        break;
                    case SheetingTrimmingPosition.SheetingHoles_Nr5:
                        cfgItem.Position = SheetingTrimmingPosition.SideCutouts;
                        break;
                    case SheetingTrimmingPosition.InternalSheatingEdges_Nr6:
                        cfgItem.Position = SheetingTrimmingPosition.InsideEdges;
                        break;
                }
            }
        }

        /// <summary>
        /// Used for all four opening-edge sides, with control code 221, PSG and tilt 0.
        /// </summary>
        private static SheetingTrimmingConfigItem CreateDefaultSheetingOpeningEdgesConfigItem(SheetingTrimmingPosition position)
        {
            return new SheetingTrimmingConfigItem
                (position,
                 true,
                 221,
                 TrimmingOperationType.PSG,
                 0);
        }

        /// <summary>
        /// The four outer-edge defaults use control code 111. The opening, hole, side-cutout and
        /// inside-edge defaults use 221.
        /// </summary>
        private static SheetingTrimmingConfigItem CreateDefaultSheetingBottomSideConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.Bottom,
                 true,
                 111,
                 TrimmingOperationType.PSG,
                 0);
        }

        private static SheetingTrimmingConfigItem CreateDefaultSheetingTopSideConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.Top,
                 true,
                 111,
                 TrimmingOperationType.PSG,
                 0);
        }

        private static SheetingTrimmingConfigItem CreateDefaultSheetingLeftSideConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.Left,
                 true,
                 111,
                 TrimmingOperationType.PSG,
                 0);
        }
        private static SheetingTrimmingConfigItem CreateDefaultSheetingRightSideConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.Right,
                 true,
                 111,
                 TrimmingOperationType.PSG,
                 0);
        }

        private static SheetingTrimmingConfigItem CreateDefaultSheetingHolesConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.RoundOpenings,
                 true,
                 221,
                 TrimmingOperationType.PSG,
                 0);
        }

        private static SheetingTrimmingConfigItem CreateDefaultSheetingSideHolesConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.SideCutouts,
                 true,
                 221,
                 TrimmingOperationType.PSG,
                 0);
        }

        private static SheetingTrimmingConfigItem CreateDefaultInternalSheathingSideHolesConfigItem()
        {
            return new SheetingTrimmingConfigItem
                (SheetingTrimmingPosition.InsideEdges,
                 true,
                 221,
                 TrimmingOperationType.PSG,
                 0);
        }

        /// <summary>
        /// Find returns the first matching item, or null when none matches. The catch turns the
        /// exception from a null ConfigItems into a null result as well.
        /// </summary>
        public SheetingTrimmingConfigItem GetConfigItem(SheetingTrimmingPosition trimCurvesCat)
        {
            try
            {
                return ConfigItems.Find(x => x.Position == trimCurvesCat);
            }
            catch { }
            return null;
        }
    }
}
