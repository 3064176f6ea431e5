namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The filter that narrows the framing types offered in a configuration's type lists.
    /// </summary>
    public class TypesFilter
    {
    }
}
