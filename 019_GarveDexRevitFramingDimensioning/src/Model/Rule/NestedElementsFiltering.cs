/*
 * How shared nested elements are treated: separately, or as the main element.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum NestedElementsFiltering
    {
        SharedNestedElementsAsSeparate,
        SharedNestedElementsAsMainElement,
    }
}
