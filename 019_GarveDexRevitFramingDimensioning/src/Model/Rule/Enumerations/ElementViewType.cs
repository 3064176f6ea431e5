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

        NearestElement = 32
    }
}
