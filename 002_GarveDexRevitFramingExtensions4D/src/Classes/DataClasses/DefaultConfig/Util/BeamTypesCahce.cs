using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// The framing types of the document that the configurations choose from, with the types filter last applied.
    /// </summary>
    public class BeamTypesCahce
    {
        public TypesFilter LastSeenTypesFilter { get; set; }
    }
}
