using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// The length of one face along the order direction: from its point farthest back to its point farthest forward,
    /// measured at the edges there (or the face), the dimension lying out from the face.
    /// </summary>
    public class FaceMeasure : FaceMeasureBase
    {
        private readonly XYZ _orderDirection;
        private readonly XYZ _outDirection;

        /// <param name="orderDirection">The direction the face's length is measured along.</param>
        /// <param name="viewDirection">The direction the view looks along.</param>
        /// <param name="measureEndEdges">Measures at the edges that end the face, where they have references; else at the face.</param>
        public FaceMeasure(Face face, Transform transform, XYZ orderDirection, XYZ viewDirection, bool measureEndEdges)
            : this(face, transform, orderDirection, viewDirection, measureEndEdges, null)
        {
        }

        protected FaceMeasure(Face face, Transform transform, XYZ orderDirection, XYZ viewDirection, bool measureEndEdges, View view)
            : base(new[] { new FaceAndTransfom(face, transform) }, orderDirection, orderDirection.CrossProduct(viewDirection), view)
        {
            _orderDirection = orderDirection;
            _outDirection = transform.OfVector(face.ComputeNormal(UV.Zero) ?? viewDirection);
            MeasureEndEdges = measureEndEdges;
        }

        public bool MeasureEndEdges { get; }

        /// <summary>The face's length: a measurement from its first to its last point along the order direction.</summary>
        public Measurement GetLengthMeasurement()
        {
            var measurement = new Measurement(_orderDirection, _outDirection);
            foreach (XYZ point in new[] { Left, Right }.Where(p => p != null))
            {
                measurement.Add(point, GetReference(point));
            }
            return measurement;
        }

        protected virtual Reference GetReference(XYZ point) =>
            MeasureEndEdges ? GetReferenceAcross(point, _orderDirection) : GetPointReference(point);
    }
}
