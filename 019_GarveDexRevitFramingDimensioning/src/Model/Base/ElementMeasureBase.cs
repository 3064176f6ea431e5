using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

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
    }
}
