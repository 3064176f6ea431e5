using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins each measurement into the first one the rule joins it with; those it joins with none stay as they are.
    /// </summary>
    public class MeasurementJoinStrategyByRule : IMeasurementJoinStrategy
    {
        private readonly IMeasureJoinRule _rule;

        public MeasurementJoinStrategyByRule(IMeasureJoinRule rule)
        {
            _rule = rule;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var joined = new List<Measurement>();
            foreach (var measurement in measurements)
            {
                int index = joined.FindIndex(j => _rule.Join(j, measurement) != null);
                if (index < 0)
                {
                    joined.Add(measurement);
                }
                else
                {
                    joined[index] = _rule.Join(joined[index], measurement);
                }
            }
            return joined;
        }
    }
}
