using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// Helpers of the framing configurations' defaults.
    /// </summary>
    public static partial class DefaultSettingsUtilities
    {
        /// <summary>
        /// The framing types of the document that the configurations choose from: the framing members' types, or the
        /// details' types. The cache starts with no types filter seen.
        /// </summary>
        public static BeamTypesCahce InitMaterialClassTypes(Document doc, bool beams = false) => new BeamTypesCahce();
    }
}
