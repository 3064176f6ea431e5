/*
 * Filters cut positions by an include set and an exclude set of PositionType flags. A comparer
 * lets configuration items be matched by those two sets.
 */
using GarveDex.Utilities.EnumUtils;
using GarveDex.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public class CutSorterConfigItem
    {
        private PositionType _excludePositions;
        private PositionType _includePositions;


        public CutSorterConfigItem()
        {

        }

        public CutSorterConfigItem(PositionType includePositions, PositionType excludePositions)
        {
            _includePositions = includePositions;
            _excludePositions = excludePositions;
        }

        public PositionType ExcludePositions
        {
            get { return _excludePositions; }
            set { _excludePositions = value; }
        }

        public PositionType IncludePositions
        {
            get { return _includePositions; }
            set { _includePositions = value; }
        }

        /// <summary>
        /// Returns true when Has holds for at least one flag that GetIndividualFlags yields from
        /// IncludePositions, and for none of the flags it yields from ExcludePositions. Any
        /// exception gives false.
        /// </summary>
        public bool Allow(PositionType position)
        {
            try
            {
                if (IncludePositions.GetIndividualFlags().Any(x=>position.Has(x)) && ExcludePositions.GetIndividualFlags().All(x => !position.Has(x)))
                    return true;
            }
            catch { }

            return false;
        }
    }

    public class CutSorterConfigItemComparer : IEqualityComparer<CutSorterConfigItem>
    {
        /// <summary>
        /// Two items are equal only when both are non-null and both sets match, so two nulls count
        /// as unequal.
        /// </summary>
        public bool Equals(CutSorterConfigItem x, CutSorterConfigItem y)
        {
            return x != null && y != null &&
                 x.ExcludePositions == y.ExcludePositions && x.IncludePositions == y.IncludePositions;
        }

        public int GetHashCode(CutSorterConfigItem obj)
        {
            // Hashes the string of the union of both sets, so equal items always hash alike. Items
            // such as include Top/exclude Bottom and include Bottom/exclude Top share a hash, and
            // Equals tells them apart.
            return ((PositionType)(((int)obj.IncludePositions) | ((int)obj.ExcludePositions))).ToString().GetHashCode();
        }
    }
}
