/*
 * Decides which rebar elements a rule measures by combining a type filter with a rebar-style
 * filter. Allowed computes the style result first, and with All set it returns that result.
 * Otherwise the element must match an enabled type: rebar in an area or path system, a fabric
 * sheet, a single bar or a rebar set. Apply yields the elements Allowed accepts.
 */
using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class RebarMeasureFilters
    {
        #region filters

        public bool All { get; set; }

        public bool AreaReinforcement { get; set; }

        public bool PathReinforcement { get; set; }

        public bool SingleBars { get; set; }

        public bool RebarSets { get; set; }

        public bool FabricSheet { get; set; }

        #endregion filters

        #region rebar style

        public bool StyleStandard { get; set; }

        public bool StyleStirrupTie { get; set; }

        #endregion rebar style

        /// <summary>
        /// Lazy: Allowed runs per element only as the result is enumerated, and runs again on each
        /// new enumeration.
        /// </summary>
        public IEnumerable<Element> Apply(IEnumerable<Element> elements)
        {
            foreach (var e in elements)
                if (Allowed(e))
                    yield return e;
        }

        public bool Allowed(Element element)
        {
            bool rebarStyleAllows = StyleFilterAllows(element);

            if (All)
                return rebarStyleAllows;

            // A rebar in system is decided here alone: it passes only if its system type is area
            // or path and the matching switch is on, and otherwise it is rejected without checking
            // the other types.
            RebarInSystem ris = element as RebarInSystem;
            if (ris != null)
            {
                RebarSystemType rst = RebarPredimensionInfo.GetRebarSystemType(ris);

                if (rst == RebarSystemType.RebarInSystemArea && AreaReinforcement)
                    return rebarStyleAllows;
                else if (rst == RebarSystemType.RebarInSystemPath && PathReinforcement)
                    return rebarStyleAllows;
                else
                    return false;
            }

            // Fabric sheets ignore the style result and pass whenever their switch is on.
            if (FabricSheet && element is Autodesk.Revit.DB.Structure.FabricSheet)
                return true;

            if (SingleBars && GarveDex.ElementUtils.RebarUtils.IsSingleBar(element))
                return rebarStyleAllows;

            if (RebarSets && GarveDex.ElementUtils.RebarUtils.IsRebarSet(element))
                return rebarStyleAllows;

            return false;
        }

        public bool StyleFilterAllows(Element element)
        {
            RebarShape shape = GarveDex.ElementUtils.RebarUtils.GetShape(element);

            // With both styles on, either style passes: a stirrup shape passes, but an element
            // with no shape does not. With neither on, every element passes, including ones
            // without a shape.
            if (StyleStandard && StyleStirrupTie)
                return shape != null && (shape.RebarStyle == RebarStyle.Standard || shape.RebarStyle == RebarStyle.StirrupTie);

            if (StyleStandard && (shape == null || shape.RebarStyle != RebarStyle.Standard))
                return false;

            if (StyleStirrupTie && (shape == null || shape.RebarStyle != RebarStyle.StirrupTie))
                return false;


            return true;
        }
    }
}
