/*
 * Holds rebar view settings (solid, unobscured, presentation mode) and applies them to a view.
 * Apply unwraps the host-or-linked elements and keeps the rebar, rebar-in-system and
 * rebar-container elements whose category is visible in the view. It wraps each in a
 * RebarPredimensionInfo and has each one apply these settings to the view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class RebarCommonMeasureSettings
    {
        public bool SetSolidInView { get; set; } = true;

        public bool SetUnobscuredInView { get; set; } = true;

        public RebarPresentationMode PresentationMode;

        #region UI

        public bool HideInView { get; set; }

        #endregion UI

        public void Apply(View view, IEnumerable<ElementOrLinkedElement> elements)
        {
            CollectElements(view, elements.Select(x => x.Instance)).ForEachExt(r => r.ApplySettings(this, view));
        }

        private static List<RebarPredimensionInfo> CollectElements(View view, IEnumerable<Element> elements)
        {
            // Elements with a null category, or a category hidden in the view, are skipped; each
            // of the three type filters enumerates the input again.
            var rebars = elements.Where(x => x is Rebar && x.Category != null && x.Category.get_Visible(view)).Cast<Rebar>();
            var rebarsInSystem = elements.Where(x => x is RebarInSystem && x.Category != null && x.Category.get_Visible(view)).Cast<RebarInSystem>();
            var rebarsContainer = elements.Where(x => x is RebarContainer && x.Category != null && x.Category.get_Visible(view)).Cast<RebarContainer>();

            // Passed as false to every per-bar info created below.
            bool rebarCover = false;

            List<RebarPredimensionInfo> availableElements = new List<RebarPredimensionInfo>();

            foreach (var r in rebars)
                availableElements.Add(new RebarPredimensionInfo(r, view, rebarCover));


            foreach (var r in rebarsInSystem)
                availableElements.Add(new RebarPredimensionInfo(r, view, rebarCover));

            // A container adds an info for itself plus one for each item it enumerates, so a
            // container of three items adds four entries.
            foreach (var rc in rebarsContainer)
            {
                availableElements.Add(new RebarPredimensionInfo(rc));

                foreach (var r in rc)
                    availableElements.Add(new RebarPredimensionInfo(rc, r, view, rebarCover));
            }

            return availableElements;
        }
    }
}
