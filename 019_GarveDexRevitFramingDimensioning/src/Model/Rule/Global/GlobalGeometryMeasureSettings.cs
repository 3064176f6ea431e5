/*
 * Holds the settings that apply to all cut kinds of a global geometry rule: the join flag,
 * dimension type, positioning rule and expanded UI state.
 */
using GarveDex.Common.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class GlobalGeometryMeasureSettings
    {
        public bool IsExpandedUI { get; set; } = true;

        public bool JoinStandardAndNonStandardCuts { get; set; } = false;

        /// <summary>
        /// The getter always returns double.MaxValue and the setter discards its input, so readers
        /// never see an assigned value.
        /// </summary>
        public double CutIsOpeningIfBiggerThen
        {
            get { return double.MaxValue; }
            set { }
        }

        public DisplayModel DimensionType { get; set; } = new DisplayModel();

        public DimensionPositioningRules PositioningRule { get; set; } = DimensionPositioningRules.NoRule;
    }
}
