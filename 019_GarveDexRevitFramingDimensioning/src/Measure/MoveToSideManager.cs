using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry.Comparers;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Offsets measurements that are moved to their sides on their own (those of nearest elements): each one that
    /// goes to a side lies one offset farther out than the one before it there.
    /// </summary>
    public class MoveToSideManager
    {
        private readonly Dictionary<XYZ, int> _offsets = new Dictionary<XYZ, int>(new PointEqualityComparer());

        /// <summary>The number of offsets the measurement lies away from its side.</summary>
        public int GetOffset(Measurement measurement)
        {
            _offsets.TryGetValue(measurement.Direction, out int offset);
            _offsets[measurement.Direction] = offset + 1;
            return offset;
        }
    }
}
