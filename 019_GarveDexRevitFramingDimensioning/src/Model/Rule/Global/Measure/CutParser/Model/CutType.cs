using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    [Flags]
    public enum CutType
    {
        /// <summary>
        /// The invalid
        /// </summary>
        INVALID = default(int),

        Top = 1,

        Bottom = 2,

        Side = 3,

        TopSlantwise = 4,

        BottomSlantwise = 5,

        SideSlantwise = 6,

        Opening = 7,

        /// <summary>
        /// The side cut
        /// </summary>
        SideCutFront = 8,

        /// <summary>
        /// The side cut left
        /// </summary>
        SideCutBack = 9,
    }
}
