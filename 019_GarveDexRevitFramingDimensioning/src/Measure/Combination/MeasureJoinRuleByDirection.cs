using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using GarveDex.Geometry.Comparers;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins two measurements along parallel directions into one that measures the references of both; measurements
    /// along other directions are not joined (null).
    /// </summary>
    public class MeasureJoinRuleByDirection : IMeasureJoinRule
    {
        private readonly ParallelVectorEqualityComparer _parallel = new ParallelVectorEqualityComparer(new PointEqualityComparer());

        public Measurement Join(Measurement measurement1, Measurement measurement2)
        {
            if (!_parallel.Equals(measurement1.OrderDirection, measurement2.OrderDirection))
            {
                return null;
            }
            var joined = new Measurement(measurement1.OrderDirection, measurement1.Direction);
            joined.AddRange(new[] { measurement1, measurement2 });
            return joined;
        }
    }
}
