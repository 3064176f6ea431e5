using System.IO;
using GarveDex.CommonControls.Services;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// How the framing numbers its elements: the sort and mark configurations chosen for the structural framings,
    /// connections, frame hosts and parts, the sortings to run, and where the sort and mark configurations are kept.
    /// </summary>
    public class NumberingSetupConfiguration
    {
        public SortElementsBySortMarkConfiguration SortStrFamings { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortStrConnections { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortFrameHosts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortParts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortAndNumberingConfiguration SortAndNumbering { get; set; } = new SortAndNumberingConfiguration();

        public SortMarkLink LinkToSortMark { get; set; } = new SortMarkLink();

        /// <summary>
        /// The configurations folder of the Sort Mark tool, where it is set up on this machine.
        /// </summary>
        public static bool AutoDetectSortMarkPath(out string path)
        {
            path = ConfigurePathsController.Create().GetActiveLocation();
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }
    }
}
