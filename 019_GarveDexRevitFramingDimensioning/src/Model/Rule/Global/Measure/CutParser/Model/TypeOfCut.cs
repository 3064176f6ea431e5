/*
 * Flags enum in which Cut, 3, equals Opening | Hole, so HasFlag(Opening) is also true for Cut.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    [Flags]
    public enum TypeOfCut
    {
        /// <summary>
        /// The invalid
        /// </summary>
        INVALID = default(int),

        Opening = 1,

        Hole = 2,

        Cut = 3
    }
}
