using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The block of trimmers that two joined openings share where they meet, and whether the openings' side offsets
    /// still apply there.
    /// </summary>
    public class JoinedTrimmer : CustomConnectionBase
    {
        public bool IncludeOpeningSideOffsets { get; set; } = true;
    }
}
