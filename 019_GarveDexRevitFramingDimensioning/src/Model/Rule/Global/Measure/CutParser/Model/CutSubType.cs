/*
 * Flags enum whose zero value has two names, INVALID and Undefined, so an empty flag set equals
 * both.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    [Flags]
    public enum CutSubType
    {
        /// <summary>
        /// The invalid
        /// </summary>
        INVALID = default(int),

        Undefined = INVALID,

        Standart = 1,

        NonStantart = 2,
    }
}
