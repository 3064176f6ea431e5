/*
 * Keeps an element measured at its faces only where the view's plane cuts its bounding box. The
 * view is fetched from the provider on every check. Elements without a bounding box are left out.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters
{
    /// <summary>
    /// Elements that the view's plane cuts: their bounding box lies on both sides of it.
    /// </summary>
    public class ElementsIntersectingViewFilter : IFilter<ElementWithFaceMeasure>
    {
        private readonly IProvider<View> _viewProvider;

        public ElementsIntersectingViewFilter(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public bool Belongs(ElementWithFaceMeasure item)
        {
            View view = _viewProvider.Provide();
            // This is the model bounding box. For a linked element it lies in the link's
            // coordinates, so the transform below moves it into the host's coordinates.
            BoundingBoxXYZ box = item.Element.Instance.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }
            Transform transform = item.Element.GetLinkedTransform();
            double min = (transform.OfPoint(box.Min) - view.Origin).DotProduct(view.ViewDirection);
            double max = (transform.OfPoint(box.Max) - view.Origin).DotProduct(view.ViewDirection);
            // The signs of the two distances show which side of the plane each corner lies on. For
            // example, -2 and 3 give -6, so the element is kept; 1 and 4 give 4, so it is dropped.
            return min * max <= 0;
        }

        public void Reset()
        {
        }
    }
}
