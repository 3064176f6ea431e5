using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public partial class NearestMeasurementDetailsViewModel
    {
        /// <summary>
        /// The choices the pane lists: the directions, and for each view and direction the sides an element may be
        /// measured at.
        /// </summary>
        private void InitializeSourceCollections()
        {
            HorizontalSides = Enum.GetValues(typeof(HorizontalDirection)).Cast<HorizontalDirection>().ToList();
            VerticalSides = Enum.GetValues(typeof(VerticalDirection)).Cast<VerticalDirection>().ToList();
            SearchNearestDirections = Enum.GetValues(typeof(SearchForNearestDirection)).Cast<SearchForNearestDirection>().ToList();
            MeasureSidesByView = Enum.GetValues(typeof(ElementViewType)).Cast<ElementViewType>().ToDictionary(
                view => view,
                view => (IDictionary<MeasurementType, IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>)new Dictionary<MeasurementType, IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>
                {
                    [MeasurementType.Horizontal] = new AllMeasureSides(),
                    [MeasurementType.Vertical] = new AllMeasureSides()
                });
        }

        private class AllMeasureSides : IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>
        {
            public MeasureSide[] Provide(MeasureRule rule, ElementViewType viewType, MeasurementType measurementType)
                => Enum.GetValues(typeof(MeasureSide)).Cast<MeasureSide>().ToArray();
        }
    }
}
