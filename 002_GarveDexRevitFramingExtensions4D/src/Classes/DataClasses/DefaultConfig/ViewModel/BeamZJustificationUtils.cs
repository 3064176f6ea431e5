using System;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class BeamZJustificationUtils
    {
        /// <summary>The justifications the running tool offers: those the framing places beams by.</summary>
        public static bool IsValidForCurrentTool(this BeamZJustification justification)
            => Enum.IsDefined(typeof(BeamZJustification), justification);
    }
}
