using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    /// <summary>
    /// The settings of a CNC export: the machine, the separator of its files and the codes of its commands.
    /// </summary>
    public class CncConfig
    {
        public CncType CNC_Type { get; set; }

        public string DefaultSeparator { get; set; }

        public List<CncCommandInfo> CncCommands { get; set; } = new List<CncCommandInfo>();

        /// <summary>
        /// The settings of the command; null where the configuration has none for it.
        /// </summary>
        public CncCommandInfo GetCncCommandInfo(CncCommand command)
        {
            return CncCommands.FirstOrDefault(x => x.Command == command);
        }
    }
}
