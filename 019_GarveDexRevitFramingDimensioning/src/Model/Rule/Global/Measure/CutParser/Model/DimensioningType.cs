/*
 * Dimensioning categories with explicit consecutive values, from CUSTOM at 0, which is also the
 * default, up to SmartDimensions at 19.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public enum DimensioningType
    {
        /// <summary>
        /// The custom
        /// </summary>
        CUSTOM = default(int),

        TotalWidth = 1,

        TotalHeight = 2,

        WidthWithCuts = 3,

        HeightWithCuts = 4,

        InsertedElementsByFamily = 5,

        SlantwiseWidth = 6,

        DoublePositionJoined = 7,

        HostedDetailsSteel = 8,

        HostedMassesConrete = 9,

        Rebar = 10,

        Openings = 11,

        ClosedLoopHole = 12,

        StandartCutOrJoinedCuts = 13,

        NonStandartCuts = 14,

        PartialCut = 15,

        /// <summary>
        /// HostedMasses is 16, separate from HostedMassesConrete at 9 and HostedDetailsSteel at 8.
        /// </summary>
        HostedMasses = 16,

        GravityPoint = 17,

        Grid = 18, 

        SmartDimensions = 19,
    }
}
