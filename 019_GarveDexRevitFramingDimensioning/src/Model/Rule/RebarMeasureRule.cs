/*
 * Measure rule bound to the rebar category that carries common rebar view settings; ApplySettings
 * pushes those settings onto a view and passes the elements through.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class RebarMeasureRule : MeasureRule
    {
        public RebarCommonMeasureSettings RebarCommonSettings { get; set; } = new RebarCommonMeasureSettings();

        public RebarMeasureRule()
        { }

        /// <summary>
        /// Only this constructor sets Category; the parameterless one leaves it as MeasureRule sets
        /// it.
        /// </summary>
        public RebarMeasureRule(IEnumerable<ElementViewType> availableViews)
            : base(availableViews)
        {
            Category = (long)BuiltInCategory.OST_Rebar;
        }

        public List<ElementOrLinkedElement> ApplySettings(IEnumerable<ElementOrLinkedElement> elements, View v)
        {
            // Any exception from applying the view settings is swallowed, so the same elements are
            // returned as a list either way.
            try
            {
                RebarCommonSettings.Apply(v, elements);
            }
            catch
            { }

            return elements.ToList();
        }
    }
}
