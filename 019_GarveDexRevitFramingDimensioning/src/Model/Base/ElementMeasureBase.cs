using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    /// <summary>
    /// An element to measure: the references it can be measured at, each at its point, and its extents along the
    /// view's horizontal (length) and vertical (width), where known.
    /// </summary>
    public abstract class ElementMeasureBase
    {
        protected ElementMeasureBase(ElementOrLinkedElement element)
        {
            Element = element;
        }

        public ElementOrLinkedElement Element { get; }

        /// <summary>The element's extent from left to right in the view, or null.</summary>
        public Line LengthCurve { get; protected set; }

        /// <summary>The element's extent from bottom to top in the view, or null.</summary>
        public Line WidthCurve { get; protected set; }

        public abstract IEnumerable<KeyValuePair<XYZ, Reference>> GetAllReferences();

        /// <summary>Its overall extent from left to right in the view: its first and last references along the view's right direction.</summary>
        public Measurement GetHorizontalTotal(View view) => GetTotal(view.RightDirection, view.UpDirection);

        /// <summary>Its overall extent from bottom to top in the view: its first and last references along the view's up direction.</summary>
        public Measurement GetVerticalTotal(View view) => GetTotal(view.UpDirection, view.RightDirection);

        private Measurement GetTotal(XYZ orderDirection, XYZ side)
        {
            var all = new Measurement(orderDirection, side);
            foreach (var reference in GetAllReferences())
            {
                all.Add(reference.Key, reference.Value);
            }
            var total = new Measurement(orderDirection, side);
            if (all.MeasureSegments.Count > 0)
            {
                total.Add(all.MeasureSegments.First().Key, all.MeasureSegments.First().Value);
                total.Add(all.MeasureSegments.Last().Key, all.MeasureSegments.Last().Value);
            }
            return total;
        }
    }
}
