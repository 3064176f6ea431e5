/*
 * Sets up the order in which cut positions are ranked when sorting cuts. There are two fixed
 * six-step orders: one for the default case and one for left/right dimensions, chosen by the
 * constructor flag. Each entry pairs a priority number with a CutSorterConfigItem. That item holds
 * a position and the flags of every position ranked before it.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.WorkshopDrawings.TextNote;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public class CutSorterConfig
    {
        /// <summary>
        /// Filled once by the constructor. Priorities run 1 to 6 in the same order as the list, so
        /// list order and priority order match.
        /// </summary>
        public List<PriorityItem<CutSorterConfigItem>> Items { get; } = new List<PriorityItem<CutSorterConfigItem>>();

        /// <summary>
        /// False gives Forge, RightCenter, TopEdge, RightFace, LeftCenter, BottomEdge. True moves
        /// LeftCenterLine and BottomEdge ahead of TopEdge and RightFace.
        /// </summary>
        public CutSorterConfig(bool forLeftRightDimensions = false)
        {
            if (!forLeftRightDimensions)
            {
                InitDefaultConfig();
            }
            else
            {
                InitDefaultConfigLeftRight();
            }
        }

        private void InitDefaultConfig()
        {
            // The top-ranked entry takes default(PositionType), the zero value, because no
            // position ranks ahead of it.
            Items.Add(new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(
                PositionType.ForgeCenterLine,
                default(PositionType))));

            Items.Add(new PriorityItem<CutSorterConfigItem>(2, new CutSorterConfigItem(
                PositionType.RightCenterLine,
                PositionType.ForgeCenterLine)));

            Items.Add(new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(
                PositionType.TopEdge,
                PositionType.ForgeCenterLine | PositionType.RightCenterLine)));

            // Each mask is the OR of all positions added before it. For example, entry 4
            // (RightFace) combines TopEdge, ForgeCenterLine and RightCenterLine from entries 1 to
            // 3.
            Items.Add(new PriorityItem<CutSorterConfigItem>(4, new CutSorterConfigItem(
                PositionType.RightFace,
                PositionType.TopEdge | PositionType.ForgeCenterLine | PositionType.RightCenterLine)));

            Items.Add(new PriorityItem<CutSorterConfigItem>(5, new CutSorterConfigItem(
                PositionType.LeftCenterLine,
                PositionType.TopEdge | PositionType.RightFace | PositionType.ForgeCenterLine | PositionType.RightCenterLine)));

            Items.Add(new PriorityItem<CutSorterConfigItem>(6, new CutSorterConfigItem(
                PositionType.BottomEdge,
                PositionType.TopEdge | PositionType.RightFace | PositionType.ForgeCenterLine | PositionType.RightCenterLine | PositionType.LeftCenterLine)));
        }
        /// <summary>
        /// Follows the same rule as the default order: each mask collects every earlier position,
        /// so entry 4 (BottomEdge) carries Forge, RightCenter and LeftCenter.
        /// </summary>
        private void InitDefaultConfigLeftRight()
        {
            Items.Add(new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(
                PositionType.ForgeCenterLine,
                default(PositionType))));

            Items.Add(new PriorityItem<CutSorterConfigItem>(2, new CutSorterConfigItem(
                PositionType.RightCenterLine,
                PositionType.ForgeCenterLine)));

            Items.Add(new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(
                PositionType.LeftCenterLine,
                PositionType.ForgeCenterLine | PositionType.RightCenterLine)));

            Items.Add(new PriorityItem<CutSorterConfigItem>(4, new CutSorterConfigItem(
                PositionType.BottomEdge,
                PositionType.ForgeCenterLine | PositionType.RightCenterLine | PositionType.LeftCenterLine)));

            Items.Add(new PriorityItem<CutSorterConfigItem>(5, new CutSorterConfigItem(
                PositionType.TopEdge,
                PositionType.ForgeCenterLine | PositionType.RightCenterLine | PositionType.LeftCenterLine | PositionType.BottomEdge)));

            // RightFace ranks last here, so its mask holds all five other positions.
            Items.Add(new PriorityItem<CutSorterConfigItem>(6, new CutSorterConfigItem(
                PositionType.RightFace,
                PositionType.TopEdge | PositionType.ForgeCenterLine | PositionType.RightCenterLine | PositionType.LeftCenterLine | PositionType.BottomEdge)));
        }
    }
}
