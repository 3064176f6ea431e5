using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A tab of the framing configuration tree: the settings of one group of framing elements, shown under its
    /// display name and found by its tag.
    /// </summary>
    public interface IRuleParameterExtendedProvider
    {
        string GroupName { get; set; }

        bool IsVisible { get; set; }

        string TAG { get; set; }

        string DisplayName { get; set; }

        StudType StudsType { get; set; }
    }
}
