/*
 * Marked as flags, yet Vertical is 3, which equals Front | Horizontal, so a flag test for Front or
 * Horizontal also matches Vertical.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    [Flags]
    public enum OpeningCutType
    {
        /// <summary>
        /// The invalid
        /// </summary>
        INVALID = default(int),

        Front = 1,

        Horizontal = 2,

        Vertical = 3,
    }
}
