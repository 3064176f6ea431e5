using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The choice of a configuration in a configuration tree window.
    /// </summary>
    public partial class TreeConfigurationSelectionViewModel
    {
        /// <summary>
        /// The name where no configuration has it yet; else the name numbered with the first number that makes it
        /// new ("Name 1", "Name 2", ...).
        /// </summary>
        public static string GetNonExestingName(string name, IEnumerable<string> existingNames)
        {
            var names = new HashSet<string>(existingNames);
            if (!names.Contains(name))
                return name;

            int number = 1;
            while (names.Contains(name + " " + number))
                number++;
            return name + " " + number;
        }
    }
}
