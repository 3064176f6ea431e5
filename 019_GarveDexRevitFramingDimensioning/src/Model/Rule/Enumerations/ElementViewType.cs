/*
 * Bit flags describing how an element relates to the view. Nearest is an alias equal to
 * NearestElement, 32, so both names test the same bit.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    [Flags]
    public enum ElementViewType
    {
        Vertical = 1,
        
        Horizontal = 2,
        
        Section = 4,
        
        Diagonal = 8,
        
        ParallelSection = 16,

        NearestElement = 32,

        FrontView = 64,

        TopView = 128,

        FormworkView = 256,

        Operator = 512,

        Operator2nd = 1024,

        Endpoints = 2048,

        ThreeOrMoreEndpoints = 4096,

        Nearest = NearestElement
    }
}
