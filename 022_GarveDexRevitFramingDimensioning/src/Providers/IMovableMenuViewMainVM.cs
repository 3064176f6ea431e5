using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// The view model of a movable (floating) menu: its title and the buttons it shows.
    /// </summary>
    public interface IMovableMenuViewMainVM
    {
        string Title { get; set; }

        IEnumerable<TaskAction> CreateTaskActions();
    }
}
