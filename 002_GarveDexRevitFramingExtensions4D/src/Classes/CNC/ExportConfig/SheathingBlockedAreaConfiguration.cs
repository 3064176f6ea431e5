/*
 * Keeps per-position offset settings for sheathing blocked areas: one config item per trimming
 * position, each with offsets for up to three sheathing layers. InitNew builds one item for each
 * of the six current positions. AddMissing repairs a loaded list by resetting it when all items
 * share one position, renaming obsolete positions to current names, and appending any position
 * still absent. GetConfigItem looks up the item for a position, and GetBlockedAreaOffset then
 * picks the offset for a layer number. Display captions are computed from the position and
 * excluded from XML, so only the position and the offsets are stored.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GarveDex.Utilities;
using GarveDex.Wpf.Extensions.Base;
using System.Linq;
using System.Xml.Serialization;


namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Contain Sheathing blocked area, panel trimming options for sheathing 
    /// </summary>
    public class SheathingBlockedAreaConfiguration
    {

        /// <summary>
        /// Merge close loop curves in one face.
        /// Multiple loops created when there are openings in blocked area
        /// (offset of openings edges parameter)
        /// </summary>
        public bool MergeCloseLoopBlockedAreas { get; set; }

        /// <summary>
        /// Perform sheathing blocked area
        /// </summary>
        public bool Perform { get; set; } = true;

        /// <summary>
        /// Trimming configuration
        /// </summary>
        public List<SheathingBlockedAreaConfigItem> ConfigItems
        {
            get
            {
                 return _configItems;
            }
            set
            {
                _configItems = value;
            }
        }

        private List<SheathingBlockedAreaConfigItem> _configItems = new List<SheathingBlockedAreaConfigItem>();
        /// <summary>
        /// Private, so outside code gets instances through InitNew, which fills in the default
        /// items.
        /// </summary>
        private SheathingBlockedAreaConfiguration()
        {
        }

        /// <summary>
        /// Init new sheathing trimming configuration with default settings
        /// </summary>
        public static SheathingBlockedAreaConfiguration InitNew()
        {
            return new SheathingBlockedAreaConfiguration
            {
                ConfigItems = InitConfigItems()
            };
        }

        /// <summary>
        /// Get sheathing trimming option based on position
        /// </summary>
        public SheathingBlockedAreaConfigItem GetConfigItem(SheetingTrimmingPosition trimCurvesCat)
        {
            try
            {
                // Find returns the first item with that position, or null when none matches; an
                // exception such as one from a null list also gives null.
                return ConfigItems.Find(x => x.Position == trimCurvesCat);
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// If there are misssing items, create and add
        /// </summary>
        public void AddMissing()
        {
            try
            {
                // True when every item has the first item's position, which covers one-item lists
                // and lists of duplicates. An empty list is also true because All checks no
                // element, so ConfigItems[0] is never read.
                bool ok = ConfigItems.All(x => ConfigItems[0].Position == x.Position);

                if (ok)
                {
                    // Such a list is discarded and replaced by the six defaults, so its existing
                    // offsets are lost.
                    ConfigItems = InitConfigItems();
                }

                // Must run before the presence checks below; otherwise an item still holding an
                // obsolete position would not count, and a second item for the same position would
                // be appended.
                MapObsoleteMembersByNew();

                // Each check appends a default item only for a position that is absent, so
                // existing items keep their offsets. Example: items SheetingEnds_Nr2 and Left
                // become Bottom and Left, then OpeningEdges, RoundOpenings, SideCutouts and
                // InsideEdges are appended, giving six items with the new ones at the end.
                if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.OpeningEdges))
                {
                    ConfigItems.Add(new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.OpeningEdges));
                }
                if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.Bottom))
                {
                    ConfigItems.Add(new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.Bottom));
                }
                if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.Left))
                {
                    ConfigItems.Add(new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.Left));
                }
                if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.RoundOpenings))
                {
                    ConfigItems.Add(new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.RoundOpenings));
                }
                if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.SideCutouts))
                {
                    ConfigItems.Add(new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.SideCutouts));
                }
                if (ConfigItems.All(x => x.Position != SheetingTrimmingPosition.InsideEdges))
                {
                    ConfigItems.Add(new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.InsideEdges));
                }

            }
            catch
            {
                // Any failure, such as a null list, resets the configuration to the six defaults.
                ConfigItems = InitConfigItems();
            }
        }

        /// <summary>
        /// This order sets the list order for new configurations, and all offsets start at zero.
        /// </summary>
        private static List<SheathingBlockedAreaConfigItem> InitConfigItems()
        {
            return new List<SheathingBlockedAreaConfigItem>
            {
                new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.OpeningEdges),
                new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.Bottom),
                new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.Left),
                new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.RoundOpenings),
                new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.SideCutouts),
                new SheathingBlockedAreaConfigItem(SheetingTrimmingPosition.InsideEdges)
            };
        }

        /// <summary>
        /// Map from old enum positions to new enum position names
        /// </summary>
        private void MapObsoleteMembersByNew()
        {
            // Positions are rewritten in place on each item and the list is not reordered; a
            // position without a mapping stays unchanged.
            foreach (SheathingBlockedAreaConfigItem item in ConfigItems)
            {

           #pragma warning disable 618
            
                // Warning 618 is suppressed because these case labels use members marked obsolete.
                switch (item.Position)
                {
                    case SheetingTrimmingPosition.OpeningEdges_Nr1:
                        item.Position = SheetingTrimmingPosition.OpeningEdges;
                        break;
                    case SheetingTrimmingPosition.SheetingEnds_Nr2:
                        item.Position = SheetingTrimmingPosition.Bottom;
                        break;
                    case SheetingTrimmingPosition.SheetingSides_Nr3:
                        item.Position = SheetingTrimmingPosition.Left;
                        break;
                    case SheetingTrimmingPosition.SheetingHoles_Nr4:
                        item.Position = SheetingTrimmingPosition.RoundOpenings;
                        break;
                    case SheetingTrimmingPosition.SheetingHoles_Nr5:
                        item.Position = SheetingTrimmingPosition.SideCutouts;
                        break;
                    case SheetingTrimmingPosition.InternalSheatingEdges_Nr6:
                        item.Position = SheetingTrimmingPosition.InsideEdges;
                        break;
                }

           #pragma warning restore 618
           
            }
        }


    }

    /// <summary>
    /// One item trimming config
    /// </summary>
    public class SheathingBlockedAreaConfigItem
    {
        private SheetingTrimmingPosition _position;

        /// <summary>
        /// Trimming position
        /// </summary>
        public SheetingTrimmingPosition Position
        {
            get { return _position; }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Offset for first layer sheathing
        /// </summary>
        public double BlockedAreaOffset { get; set; }

        /// <summary>
        /// Offset for second layer sheathing
        /// </summary>
        public double BlockedAreaOffset2 { get; set; }

        /// <summary>
        /// Offset for third layer sheathing
        /// </summary>
        public double BlockedAreaOffset3 { get; set; }

        /// <inheritdoc />
        public SheathingBlockedAreaConfigItem()
        {
        }

        /// <inheritdoc />
        public SheathingBlockedAreaConfigItem(SheetingTrimmingPosition position)
        {
            // All three offsets stay at 0 until they are set.
            _position = position;
        }

        /// <summary>
        /// Get blocked area offset based on sheathing layer type
        /// </summary>
        /// <param name="layerNumber">Sheating position number. Start from 1</param>
        /// <returns></returns>
        public double GetBlockedAreaOffset(int layerNumber)
        {
            // layerNumber is 1-based: 1, 2 and 3 select the three offset properties, and any other
            // value, such as 0 or 4, returns 0.
            if (layerNumber == 1)
            {
                return BlockedAreaOffset;
            }
            if ( layerNumber == 2)
            {
                return BlockedAreaOffset2;
            }
            if (  layerNumber == 3)
            {
                return BlockedAreaOffset3;
            }

            return 0;
        }


        /// <summary>
        /// Computed from Position on each read and not written to XML.
        /// </summary>
        [XmlIgnore]
        public string SheetingTrimmingTypeCaption { get{ return SheetingTrimmingTypeUtils.GetCaption(Position); } }

        /// <summary>
        /// List position to display in xml used for different languages
        /// </summary>

        [XmlIgnore]
        public string SheetingTrimmingTypePosition { get { return SheetingTrimmingTypeUtils.GetPosition(Position); } }


        /// <summary>
        /// Items are equal when the position matches and all three offsets match by IsDoublesEqual,
        /// while the derived captions are not compared. A null other throws inside the try, so the
        /// method returns false.
        /// </summary>
        public bool AreConfigItemEqual(SheathingBlockedAreaConfigItem other)
        {
            try
            {
                if (_position == other.Position &&
                    this.BlockedAreaOffset.IsDoublesEqual(other.BlockedAreaOffset) &&
                   this.BlockedAreaOffset2.IsDoublesEqual(other.BlockedAreaOffset2) &&
                   this.BlockedAreaOffset3.IsDoublesEqual(other.BlockedAreaOffset3)
                    )
                {
                    return true;
                }
            }
            catch
            {
                // ignored
            }


            return false;
        }
    }
}
