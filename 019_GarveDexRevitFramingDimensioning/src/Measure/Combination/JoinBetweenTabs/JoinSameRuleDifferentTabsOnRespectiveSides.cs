using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    /// <summary>
    /// Joins the measurements that one rule makes in its different tabs (elements lying vertical, horizontal, in
    /// section, ...) where they lie on the same side: one dimension a side and direction takes the references of the
    /// others, which are dropped. Rules that join their measures across rules are left to that join.
    /// </summary>
    public class JoinSameRuleDifferentTabsOnRespectiveSides
    {
        private readonly ElementMeasurerGeneric _measurer;

        public JoinSameRuleDifferentTabsOnRespectiveSides(ElementMeasurerGeneric measurer, MeasurementManager manager)
        {
            _measurer = measurer;
        }

        public void Join(SystemMeasurementInfo systemMeasure)
        {
            var byRule = systemMeasure.MeasureInfos.Where(i => !i.JoinMeasures && (i.RuleCategory != -1 || i.RuleGroupId != -1))
                .GroupBy(i => new { i.RuleCategory, i.RuleGroupId })
                .Where(g => g.Select(i => i.ElementPositionInView).Distinct().Count() > 1);
            foreach (var rule in byRule)
            {
                var sets = rule.SelectMany(info => info.Measurements.Where(m => m.TotalSegements > 0).Select(m => new { info, m }))
                    .GroupBy(x => _measurer.IsVertical(x.m.OrderDirection) ? "V" + x.info.HorizontalSide
                        : _measurer.IsHorizontal(x.m.OrderDirection) ? "H" + x.info.VerticalSide : null)
                    .Where(g => g.Key != null && g.Count() > 1);
                foreach (var set in sets)
                {
                    var first = set.First().m;
                    foreach (var other in set.Skip(1))
                    {
                        first.AddRange(new List<Measurement> { other.m });
                        other.info.Measurements.Remove(other.m);
                    }
                }
            }
        }
    }
}
