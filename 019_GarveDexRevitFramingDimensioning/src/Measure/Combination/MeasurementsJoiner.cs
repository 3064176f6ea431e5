using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins the measurements of several rules that measure in one direction into one dimension a direction: the
    /// first measurement of that direction takes the references of the others.
    /// </summary>
    public class MeasurementsJoiner
    {
        public List<List<Measurement>> MeasurementsGroups { get; } = new List<List<Measurement>>();

        public void AddGroup(List<Measurement> measurements)
        {
            if (measurements.Any())
            {
                MeasurementsGroups.Add(measurements);
            }
        }

        public IEnumerable<Measurement> GetJoined()
        {
            var parallel = new ParallelVectorEqualityComparer(new PointEqualityComparer());
            foreach (var sameDirection in MeasurementsGroups.SelectMany(g => g).GroupBy(m => m.OrderDirection, parallel))
            {
                Measurement joined = sameDirection.First();
                joined.AddRange(sameDirection.Skip(1));
                yield return joined;
            }
        }
    }
}
