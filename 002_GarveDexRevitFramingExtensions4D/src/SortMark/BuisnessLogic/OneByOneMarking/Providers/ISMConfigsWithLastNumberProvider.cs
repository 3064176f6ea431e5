using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    /// <summary>
    /// The sort and mark configurations that number an element one by one, with their last numbers, and the current one.
    /// </summary>
    public interface ISMConfigsWithLastNumberProvider
    {
        SMConfigsWithLastNumberProviderResult Provide(Element e);
    }
}
