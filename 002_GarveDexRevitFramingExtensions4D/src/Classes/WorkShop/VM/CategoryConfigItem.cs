namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// The category an assembly view is filtered by; not written to XML.
    /// </summary>
    public class CategoryConfigItem
    {
    }
}
