using GarveDex.Revit.MenuBuilder.Ribbon;

namespace GarveDex.Revit.MenuBuilder.Sections
{
    /// <summary>
    /// A line between the sections of a panel or of a drop-down.
    /// </summary>
    public class Separator : IMenuItem
    {
        public string Name { get; set; }
    }
}
