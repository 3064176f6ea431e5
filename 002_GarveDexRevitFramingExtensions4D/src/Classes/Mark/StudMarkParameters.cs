using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The mark parameters of a framing member or part, with what the framing knows of it: the host link's framing
    /// type, its CNC configuration, its configuration type and further values by parameter name.
    /// </summary>
    public class StudMarkParameters : MarkParametersWithFramingLayer
    {
        public string FrameHostLinkFramingType { get; set; } = "";

        public string CncConfiguration { get; set; } = "";

        public ConfigurationType ConfigurationType { get; set; }

        public Dictionary<string, string> AdditionalData { get; set; } = new Dictionary<string, string>();
    }
}
