using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins a rule's diagonal measurements to the whole system that holds the measured elements: each takes the
    /// system's first and last references along its direction.
    /// </summary>
    public class MeasurementJoinerToHost
    {
        /// <param name="view">The view the measurements are made in.</param>
        public MeasurementJoinerToHost(View view)
        {
        }

        public void JoinToHost(MeasurementInfo info)
        {
            if (info.WholeSystem == null)
            {
                return;
            }
            foreach (var measurement in info.Measurements)
            {
                var references = info.WholeSystem.GetAllReferences().OrderBy(r => r.Key.DotProduct(measurement.OrderDirection)).ToList();
                if (references.Count > 1)
                {
                    measurement.Add(references.First().Key, references.First().Value);
                    measurement.Add(references.Last().Key, references.Last().Value);
                }
            }
        }
    }
}
