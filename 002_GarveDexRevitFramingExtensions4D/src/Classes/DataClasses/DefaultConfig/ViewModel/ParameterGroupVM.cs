namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The data type of a parameter shown as a group: PropertyDataTemplateSelector gives it the
    /// GroupParametersTemplate. No configuration makes one yet.
    /// </summary>
    public class ParameterGroupVM
    {
    }
}
