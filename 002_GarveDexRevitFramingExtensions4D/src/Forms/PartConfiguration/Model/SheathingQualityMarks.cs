/*
 * Holds three quality attributes of a sheathing panel and maps each one to a fixed parameter name.
 */
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingQualityMarks : View.UiGroupCaption
    {
        public string VisualInternalQuality { get; set; } = string.Empty;
        public string VisualExternalQuality { get; set; } = string.Empty;
        public string GrainDirection { get; set; } = string.Empty;

        /// <summary>
        /// Returns a new dictionary on every call with all three keys present even when a value is
        /// empty, so callers always see the same key set.
        /// </summary>
        public Dictionary<string, string> GetParameterNameAndValues()
        {
            var values = new Dictionary<string, string>()
            {
                {"FM_CLT_Visual Q_Int", VisualInternalQuality},
                {"FM_CLT_Visual Q_Ext", VisualExternalQuality},
                {"FM_CLT_Grain Dir", GrainDirection}
            };
            return values;
        }
    }
}
