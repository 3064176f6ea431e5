/*
 * Turns a user-ordered list of dimension settings for three view positions (side, outside/front,
 * inside/back) into the priority lists that the dimensioning code uses. Priorities holds one
 * settings entry per position, and its order decides the output order. ToSidesPriority builds
 * on/off entries for each cut position. ToCutSortPriority builds cut-sorter entries, each pairing
 * a position with a second PositionType set. Where a position's join flag is set, both methods
 * merge several positions into one shared entry by combining PositionType values with |. Front,
 * Back and Side read the create flag of a single position and fall back to true.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.CollectionExtensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Holds the user's ordered dimensioning preferences and converts them for the dimensioning
    /// code.
    /// </summary>
    public class ElementMeasureInViewPriorities
    {
        /// <summary>
        /// The conversion methods look up entries by Position and emit them in this collection's
        /// order, so reordering items changes output priority. Both methods expect one entry for
        /// each of Outside, Inside and Side, because the looked-up settings are dereferenced
        /// without null checks.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent<DimensionSideAndJoinBetweenItem> Priorities { get; set; }

        /// <summary>
        /// Leaves Priorities null until a caller assigns it. Until then, Front, Back and Side fall
        /// through to their catch and return true.
        /// </summary>
        public ElementMeasureInViewPriorities()
        {
        }

        /// <summary>
        /// Builds the default three-entry list from the obsolete visibility flags, mapping Front to
        /// Outside, Back to Inside and Side to Side. All join flags start false.
        /// </summary>
        public ElementMeasureInViewPriorities(VisibilityVM obsoleteSettings)
        {
            // Each position is enabled by default so that a null obsoleteSettings yields all three
            // positions switched on.
            bool sideFront = true;
            bool sideBack = true;
            bool Side = true;
            if (obsoleteSettings != null)
            {
                sideFront = obsoleteSettings.Front;
                Side = obsoleteSettings.Side;
                sideBack = obsoleteSettings.Back;
            }
            // The default order is Side, Outside, Inside, and the output of both conversion
            // methods follows it.
            Priorities = new ObservableCollectionWithItemChangeEvent<DimensionSideAndJoinBetweenItem>
            {
                new DimensionSideAndJoinBetweenItem
                {
                    CreateDimensions = Side,
                    JoinDimensionsBetweenPositions =false,
                    Position =DimensionElementsInViewPosition.Side,
                },
                new DimensionSideAndJoinBetweenItem
                {
                    CreateDimensions = sideFront,
                    JoinDimensionsBetweenPositions =false,
                    Position = DimensionElementsInViewPosition.Outside,
                },
                new DimensionSideAndJoinBetweenItem
                {
                    CreateDimensions = sideBack,
                    JoinDimensionsBetweenPositions =false,
                    Position = DimensionElementsInViewPosition.Inside,
                },
            };

        }

        /// <summary>
        /// Returns on/off entries in Priorities order. For example, with the default order,
        /// everything on and no joins, it yields Right 1, Left 2, Bottom 3, Top 4, Outside 1,
        /// Inside 2. joinSideCutsTogether must also be true before the four side positions can
        /// merge. isLeftRightMode only changes the order of the side entries.
        /// </summary>
        public List<PriorityItemOnOff<PositionType>> ToSidesPriority(bool joinSideCutsTogether, bool isLeftRightMode = false)
        {
            List<PriorityItemOnOff<PositionType>> output = new List<PriorityItemOnOff<PositionType>>();

            DimensionSideAndJoinBetweenItem outsideSettings = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Outside);
            DimensionSideAndJoinBetweenItem insideSettings = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Inside);
            DimensionSideAndJoinBetweenItem sideSettings = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Side);

            // These defaults are used unless a join below replaces them with a shared combined
            // entry.
            PriorityItemOnOff<PositionType> outsideOnof = new PriorityItemOnOff<PositionType>(1, PositionType.Outside, outsideSettings.CreateDimensions);
            PriorityItemOnOff<PositionType> insideOnof = new PriorityItemOnOff<PositionType>(2, PositionType.Inside, insideSettings.CreateDimensions);
            PriorityItemOnOff<PositionType> sideJoined = null;

            // Every side entry takes the same on/off value from the single Side setting.
            List<PriorityItemOnOff<PositionType>> sidesOnOff = new List<PriorityItemOnOff<PositionType>>
            {
                new PriorityItemOnOff<PositionType>(1, PositionType.Right, sideSettings.CreateDimensions),
                new PriorityItemOnOff<PositionType>(2, PositionType.Left, sideSettings.CreateDimensions),
                new PriorityItemOnOff<PositionType>(3, PositionType.Bottom, sideSettings.CreateDimensions),
                new PriorityItemOnOff<PositionType>(4, PositionType.Top, sideSettings.CreateDimensions),
            };

            // In left-right mode, Bottom and Top come before Right and Left, but each keeps its
            // original number.
            if (isLeftRightMode)
                sidesOnOff = new List<PriorityItemOnOff<PositionType>>
                {
                    new PriorityItemOnOff<PositionType>(3, PositionType.Bottom, sideSettings.CreateDimensions),
                    new PriorityItemOnOff<PositionType>(4, PositionType.Top, sideSettings.CreateDimensions),
                    new PriorityItemOnOff<PositionType>(1, PositionType.Right, sideSettings.CreateDimensions),
                    new PriorityItemOnOff<PositionType>(2, PositionType.Left, sideSettings.CreateDimensions),
                };

            // Outside and Inside merge only if both have join and create set. The merged entry is
            // forced on and given number 1.
            if (outsideSettings.JoinDimensionsBetweenPositions && outsideSettings.CreateDimensions && insideSettings.JoinDimensionsBetweenPositions && insideSettings.CreateDimensions)
            {
                outsideOnof = insideOnof = new PriorityItemOnOff<PositionType>(1, PositionType.Inside | PositionType.Outside, true);
            }

            // The side merge requires the Side entry's join and create flags plus the caller's
            // joinSideCutsTogether argument.
            if (sideSettings.JoinDimensionsBetweenPositions && sideSettings.CreateDimensions && joinSideCutsTogether)
            {
                // Starts from the first side entry and ORs the rest in. For example, the default
                // list gives Right|Left|Bottom|Top.
                PositionType joinedSides = sidesOnOff.FirstOrDefault().Item;
                foreach (var item in sidesOnOff.Skip(1))
                {
                    joinedSides |= item.Item;
                }
                // From here on, a non-null sideJoined makes the Side case below emit this single
                // entry instead of the four separate ones.
                sideJoined = new PriorityItemOnOff<PositionType>(1, joinedSides, true);
                // When outside and inside also qualify for joining, all three position variables
                // point at one entry that covers every position.
                if (outsideSettings.JoinDimensionsBetweenPositions && outsideSettings.CreateDimensions && insideSettings.JoinDimensionsBetweenPositions && insideSettings.CreateDimensions)
                {
                    outsideOnof = insideOnof = sideJoined = new PriorityItemOnOff<PositionType>(1, PositionType.Outside | PositionType.Inside | joinedSides, true);
                }
                else if (outsideSettings.JoinDimensionsBetweenPositions && outsideSettings.CreateDimensions)
                {
                    // The comparison uses the user's order of the two settings entries in
                    // Priorities.
                    if (Priorities.IndexOf(outsideSettings) < Priorities.IndexOf(sideSettings))
                    {
                        outsideOnof = sideJoined = new PriorityItemOnOff<PositionType>(1,
                            PositionType.Outside | joinedSides, true);
                    }
                    else
                    {
                        outsideOnof = sideJoined = new PriorityItemOnOff<PositionType>(1,
                            joinedSides | PositionType.Outside, true);
                    }
                }
                else if (insideSettings.JoinDimensionsBetweenPositions && insideSettings.CreateDimensions)
                {
                    if (Priorities.IndexOf(insideSettings) < Priorities.IndexOf(sideSettings))
                    {
                        insideOnof = sideJoined = new PriorityItemOnOff<PositionType>(1,
                            PositionType.Inside | joinedSides, true);
                    }
                    else
                    {
                        insideOnof = sideJoined = new PriorityItemOnOff<PositionType>(1,
                            joinedSides | PositionType.Inside, true);
                    }
                }
            }


            // The outside and inside variables may hold the same object as sideJoined, so one
            // merged entry can be added more than once here.
            foreach (DimensionSideAndJoinBetweenItem PriorityItem in Priorities)
            {
                switch (PriorityItem.Position)
                {
                    case DimensionElementsInViewPosition.Outside:
                        output.Add(outsideOnof);
                        break;
                    case DimensionElementsInViewPosition.Inside:
                        output.Add(insideOnof);
                        break;
                    case DimensionElementsInViewPosition.Side:
                        if (sideJoined != null)
                        {
                            output.Add(sideJoined);
                        }
                        else
                        {
                            output.AddRange(sidesOnOff);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The list is passed through DistinctByExt keyed on each entry's Item, where repeated
            // additions of a merged entry share one PositionType value.
            output = output.DistinctByExt(x => x.Item).ToList();
            return output;
        }

        /// <summary>
        /// Returns cut-sorter entries in Priorities order. Unlike ToSidesPriority, the joins here
        /// depend only on each position's join flag and ignore CreateDimensions. There is also no
        /// extra side-join argument.
        /// </summary>
        public List<PriorityItem<CutSorterConfigItem>> ToCutSortPriority(bool isLeftRightMode = false)
        {
            List<PriorityItem<CutSorterConfigItem>>
                 output = new List<PriorityItem<CutSorterConfigItem>>();

            DimensionSideAndJoinBetweenItem outsideSettings = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Outside);
            DimensionSideAndJoinBetweenItem insideSettings = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Inside);
            DimensionSideAndJoinBetweenItem sideSettings = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Side);

            // In each CutSorterConfigItem, the second argument is the union of the positions
            // listed before it in the fixed sequence Outside, Inside, Left, Right, Bottom, Top.
            // Outside comes first, so it gets None.
            PriorityItem<CutSorterConfigItem> outsideCutSorter =
                new PriorityItem<CutSorterConfigItem>(1,
                    new CutSorterConfigItem(PositionType.Outside, PositionType.None));
            PriorityItem<CutSorterConfigItem> insideCutSorter =
                new PriorityItem<CutSorterConfigItem>(2,
                    new CutSorterConfigItem(PositionType.Inside, PositionType.Outside));

            PriorityItem<CutSorterConfigItem> sideJoined = null;

            // Continuing that sequence, Right gets Left|Inside|Outside, and Top gets
            // Left|Right|Inside|Outside|Bottom.
            List<PriorityItem<CutSorterConfigItem>>
                sideItemsCutSorter = new List<PriorityItem<CutSorterConfigItem>>
                {
                    new PriorityItem<CutSorterConfigItem>(3,
                        new CutSorterConfigItem(PositionType.Left, PositionType.Inside | PositionType.Outside)),
                    new PriorityItem<CutSorterConfigItem>(4,
                        new CutSorterConfigItem(PositionType.Right, PositionType.Left|PositionType.Inside|PositionType.Outside)),
                    new PriorityItem<CutSorterConfigItem>(5,
                        new CutSorterConfigItem(PositionType.Bottom, PositionType.Left|PositionType.Right|PositionType.Inside|PositionType.Outside)),
                    new PriorityItem<CutSorterConfigItem>(6,
                        new CutSorterConfigItem(PositionType.Top, PositionType.Left|PositionType.Right|PositionType.Inside|PositionType.Outside|PositionType.Bottom)),
                };
            // Left-right mode uses the sequence Bottom, Top, Left, Right after Inside and Outside,
            // and rebuilds each second argument from that order.
            if (isLeftRightMode)
                sideItemsCutSorter = new List<PriorityItem<CutSorterConfigItem>>
                {
                    new PriorityItem<CutSorterConfigItem>(3,
                        new CutSorterConfigItem(PositionType.Bottom, PositionType.Inside | PositionType.Outside)),
                    new PriorityItem<CutSorterConfigItem>(4,
                        new CutSorterConfigItem(PositionType.Top, PositionType.Bottom|PositionType.Inside|PositionType.Outside)),
                    new PriorityItem<CutSorterConfigItem>(5,
                        new CutSorterConfigItem(PositionType.Left , PositionType.Bottom|PositionType.Top|PositionType.Inside|PositionType.Outside)),
                    new PriorityItem<CutSorterConfigItem>(6,
                        new CutSorterConfigItem(PositionType.Right, PositionType.Bottom|PositionType.Top|PositionType.Inside|PositionType.Outside|PositionType.Left)),
                };
            // If only outside and inside join, one entry is shared by both, covering
            // Inside|Outside with None as its second argument.
            if (outsideSettings.JoinDimensionsBetweenPositions && insideSettings.JoinDimensionsBetweenPositions)
            {
                outsideCutSorter = insideCutSorter = new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(PositionType.Inside | PositionType.Outside, PositionType.None));
            }
            if (sideSettings.JoinDimensionsBetweenPositions)
            {
                // With only the sides joined, all four sides share one entry numbered 3, whose
                // second argument is Inside|Outside.
                sideJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Bottom | PositionType.Top, PositionType.Inside | PositionType.Outside));
                if (outsideSettings.JoinDimensionsBetweenPositions && insideSettings.JoinDimensionsBetweenPositions)
                {
                    // If all three positions join, one entry with PositionType.All and None
                    // replaces the outside, inside and side entries alike.
                    sideJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.All, PositionType.None));
                    outsideCutSorter = insideCutSorter = sideJoined;
                }
                else if (outsideSettings.JoinDimensionsBetweenPositions)
                {
                    // If the outside position also joins, it is folded into the side entry and
                    // Inside becomes the second argument. insideCutSorter keeps its separate
                    // default.
                    sideJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Bottom | PositionType.Top | PositionType.Outside, PositionType.Inside));
                    if (isLeftRightMode)
                    {
                        sideJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Bottom | PositionType.Top | PositionType.Outside, PositionType.Inside));
                    }
                    outsideCutSorter = sideJoined;

                }
                else if (insideSettings.JoinDimensionsBetweenPositions)
                {
                    // This mirrors the outside case: Inside is folded in, Outside becomes the
                    // second argument, and outsideCutSorter keeps its default.
                    sideJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Bottom | PositionType.Top | PositionType.Inside, PositionType.Outside));
                    if (isLeftRightMode)
                    {
                        sideJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.Bottom | PositionType.Top | PositionType.Inside, PositionType.Outside));
                    }
                    insideCutSorter = sideJoined;
                }
            }

            // Output order follows the user's order in Priorities. A merged entry can be added
            // once for each position that refers to it.
            foreach (DimensionSideAndJoinBetweenItem PriorityItem in Priorities)
            {
                switch (PriorityItem.Position)
                {
                    case DimensionElementsInViewPosition.Outside:
                        output.Add(outsideCutSorter);
                        break;
                    case DimensionElementsInViewPosition.Inside:
                        output.Add(insideCutSorter);
                        break;
                    case DimensionElementsInViewPosition.Side:
                        if (sideJoined != null)
                        {
                            output.Add(sideJoined);
                        }
                        else
                        {
                            output.AddRange(sideItemsCutSorter);
                        }
                        break;
                    default:
                        break;
                }
            }
            // Repeated entries are collapsed through DistinctByExt, which compares Items with
            // CutSorterConfigItemComparer.
            output = output.DistinctByExt(x => x.Item, new CutSorterConfigItemComparer()).ToList();
            return output;
        }

        /// <summary>
        /// Reports whether the Outside position is switched on. If Priorities is null or has no
        /// Outside entry, the dereference throws and the catch returns true.
        /// </summary>
        public bool Front()
        {
            try
            {
                return Priorities
                    .FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Outside)
                    .CreateDimensions;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Reports whether the Inside position is switched on, falling back to true in the same way
        /// as Front.
        /// </summary>
        public bool Back()
        {
            try
            {
                return Priorities
                    .FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Inside)
                    .CreateDimensions;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Reports whether the Side position is switched on, falling back to true in the same way
        /// as Front.
        /// </summary>
        public bool Side()
        {
            try
            {
                return Priorities
                    .FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Side)
                    .CreateDimensions;
            }
            catch
            {
                return true;
            }
        }
    }
}
