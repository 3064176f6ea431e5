using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// The faces of an element measured together: the points farthest out along the view's directions, and the
    /// lengths of the faces along the order direction, joined into as few measurements as the join rule allows.
    /// </summary>
    public class FaceSystemMeasure : FaceMeasureBase
    {
        private readonly XYZ _orderDirection;
        private readonly XYZ _direction;

        /// <param name="orderDirection">The direction lengths are measured along (the horizontal of the measure).</param>
        /// <param name="direction">The other direction of the measure (its vertical), the side the dimensions lie to.</param>
        /// <param name="measureEndEdges">Measures the faces' lengths at their end edges, where those have references.</param>
        public FaceSystemMeasure(IEnumerable<FaceAndTransfom> faces, XYZ orderDirection, XYZ direction, View view, bool measureEndEdges)
            : base(faces, orderDirection, direction, view)
        {
            _orderDirection = orderDirection;
            _direction = direction;
            MeasureEndEdges = measureEndEdges;
        }

        public bool MeasureEndEdges { get; }

        /// <summary>The length of each face along the order direction, each joined to an earlier one where the rule joins them.</summary>
        public IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule)
        {
            var joined = new List<Measurement>();
            foreach (FaceAndTransfom face in Faces)
            {
                Measurement length = new FaceMeasure(face.Face, face.T ?? Transform.Identity, _orderDirection, _direction, MeasureEndEdges)
                    .GetLengthMeasurement();
                if (length.TotalSegements == 0)
                {
                    continue;
                }
                int index = joined.FindIndex(m => joinRule.Join(m, length) != null);
                if (index < 0)
                {
                    joined.Add(length);
                }
                else
                {
                    joined[index] = joinRule.Join(joined[index], length);
                }
            }
            return joined;
        }
    }
}
