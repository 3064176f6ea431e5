/*
 * Splits a list of cuts into groups, one per configuration item in the order given, each holding
 * the cuts whose position that item allows. An item that matches no cut adds no group.
 */
using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser
{
    public class CutSorter
    {
        private readonly List<CutInfoDimensionInfo> _allCuts = new List<CutInfoDimensionInfo>();

        public CutSorter(List<CutInfoDimensionInfo> allCuts)
        {
            _allCuts = allCuts;
        }

        public List<List<CutInfoDimensionInfo>> Group(CutSorterConfig config) => Group(config?.Items);

        public List<List<CutInfoDimensionInfo>> Group(List<PriorityItem<CutSorterConfigItem>> items)
        {
            List<List<CutInfoDimensionInfo>> part = new List<List<CutInfoDimensionInfo>>();
            // FindAll keeps the cuts' original order, and a cut allowed by several items appears
            // in each of their groups. A null item list, or any exception, ends the loop and
            // returns the groups gathered so far.
            try
            {
                foreach (var ci in items)
                {
                    var cutsForCi = _allCuts.FindAll(x => ci.Item.Allow(x.CI.Position));
                    if (cutsForCi.Count > 0)
                    {
                        part.Add(cutsForCi);
                    }
                }
            }catch
            {

            }

            return part;
        }
    }
}
