/*
 * Turns a measure configuration and a set of elements into a SystemMeasurementInfo. First the
 * configuration's total settings fill the system's flags, sides, notes and dimension types. Then
 * each rule adds MeasurementInfos for the elements of its category. Elements are wrapped with
 * their outside faces in the current view, and those giving no references are dropped, so one list
 * feeds both the totals and the rules. Per rule, the elements are grouped by PositionInView, and
 * each group yields one or two infos depending on its position.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.GeometryParsers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// What a configuration measures of a set of elements in the view: each rule measures the elements of its category
    /// by how they lie in the view (if the rule is available for that): elements lying vertical across the view's
    /// right direction, horizontal ones along its up direction, others along both; the measurements of a direction
    /// are joined. The totals measure all the elements, with the configuration's total settings.
    /// </summary>
    public class SystemMeasurementInfoFactoryByConfiguration : IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>>
    {
        private readonly MeasureConfiguration _configuration;
        private readonly IProvider<Document> _docProvider;
        private readonly IProvider<View> _viewProvider;

        public SystemMeasurementInfoFactoryByConfiguration(MeasureConfiguration configuration, IProvider<Document> docProvider,
            IProvider<View> viewProvider, ISmartDimensionsAvailableParameterFilters parametersProvider)
        {
            _configuration = configuration;
            _docProvider = docProvider;
            _viewProvider = viewProvider;
        }

        /// <summary>
        /// A new provider on each call, over the document provider.
        /// </summary>
        public DimensionTypeProvider GetDimensionTypeProvider() => new DimensionTypeProvider(_docProvider);

        public SystemMeasurementInfo Create(IEnumerable<ElementOrLinkedElement> elements)
        {
            View view = _viewProvider.Provide();
            DimensionTypeProvider dimensionTypes = GetDimensionTypeProvider();
            TotalMeasureDetails totals = _configuration.Settings.TotalMeasureDetails;
            // Only elements with at least one face reference are kept, so an element whose faces
            // the view does not show is left out of the totals and the rules alike.
            var measurables = elements.Select(e => new ElementWithFaceMeasure(e, e.Instance.OutsideFaces(view), view))
                .Where(m => m.GetAllReferences().Any()).ToList();
            // Dimension types are looked up by the ids in the settings; a missing setting passes a
            // null id to the provider.
            var system = new SystemMeasurementInfo
            {
                MeasureConfiguration = _configuration,
                TotalMeasurables = measurables,
                AddHorizontalTotal = totals.MeasureHorizontalTotal,
                AddVerticalTotal = totals.MeasureVerticalTotal,
                AddDiagonalTotal = totals.MeasureDiagonalTotal,
                HorizontalDimensionType = dimensionTypes.Provide(totals.HorizontalDimensionType?.Id),
                VerticalDimensionType = dimensionTypes.Provide(totals.VerticalDimensionType?.Id),
                DiagonalDimensionType = dimensionTypes.Provide(totals.DiagonalDimensionType?.Id),
                HorizontalTotalDirection = totals.HorizontalTotalDimensionSide,
                VerticalTotalDirection = totals.VerticalTotalDimensionSide,
                HorizontalTextNoteText = totals.HorizontalTextNote,
                VerticalTextNoteText = totals.VerticalTextNote,
            };
            foreach (MeasureRule rule in _configuration.Rules)
            {
                // Matches on the element's category id, so elements with no category give null and
                // match no rule. A group is kept when the rule lists no available views, or lists
                // that group's position.
                var byPosition = measurables.Where(m => m.Element.Instance.Category?.Id.IntOrLong() == rule.Category)
                    .GroupBy(m => PositionInView(m.Element, view))
                    .Where(g => !rule.AvailableViews.Any() || rule.AvailableViews.Contains(g.Key));
                foreach (var group in byPosition)
                {
                    // Every position except Horizontal is ordered along the view's right
                    // direction, with the dimension placed toward the up side; a Vertical group
                    // gets only this info.
                    if (group.Key != ElementViewType.Horizontal)
                    {
                        system.MeasureInfos.Add(Info(rule, group.Key, group, view.RightDirection, view.UpDirection, system.VerticalDimensionType));
                    }
                    // Every position except Vertical is ordered along the up direction. Section
                    // and Diagonal groups pass both checks and get two infos: for example, a
                    // diagonal brace yields one measurement across the view and one up it.
                    if (group.Key != ElementViewType.Vertical)
                    {
                        system.MeasureInfos.Add(Info(rule, group.Key, group, view.UpDirection, view.RightDirection, system.VerticalDimensionType));
                    }
                }
            }
            return system;
        }

        /// <summary>
        /// Builds one joined measurement with references ordered along orderDirection, offset
        /// toward side, and joined by direction. The rule's category number also serves as its uid,
        /// so two rules of one category share a uid.
        /// </summary>
        private static MeasurementInfo Info(MeasureRule rule, ElementViewType position, IEnumerable<ElementMeasureBase> measurables,
            XYZ orderDirection, XYZ side, DimensionType dimensionType)
        {
            return new MeasurementInfo
            {
                Measurables = measurables.ToList(),
                MeasurementStrategy = new ReferencesMeasurementStrategy(orderDirection, side),
                MeasurementJoinStrategy = new MeasurementJoinStrategyByRule(new MeasureJoinRuleByDirection()),
                ElementPositionInView = position,
                JoinMeasures = true,
                RuleCategory = rule.Category,
                RuleUid = rule.Category.ToString(),
                DimensionType = dimensionType,
            };
        }

        /// <summary>How the element lies in the view: by its location line, or seen in section where it has none or the line looks at the viewer.</summary>
        private static ElementViewType PositionInView(ElementOrLinkedElement element, View view)
        {
            // Elements without a straight location line, such as point based or curved ones, count
            // as Section.
            if (!(element.Instance.Location is LocationCurve location) || !(location.Curve is Line line))
            {
                return ElementViewType.Section;
            }
            // The line's direction is in its own document's coordinates, so a linked element's
            // direction is turned by the link transform to compare with the host view's axes.
            XYZ direction = element.GetLinkedTransform().OfVector(line.Direction);
            // Checked first: a line pointing at or away from the viewer is seen end-on.
            if (direction.IsVectorsEqualAnySide(view.ViewDirection))
            {
                return ElementViewType.Section;
            }
            if (direction.IsVectorsEqualAnySide(view.UpDirection))
            {
                return ElementViewType.Vertical;
            }
            // The sign does not matter in any check. A line matching none of the three axes, such
            // as one sloped within the view plane, is Diagonal.
            return direction.IsVectorsEqualAnySide(view.RightDirection) ? ElementViewType.Horizontal : ElementViewType.Diagonal;
        }
    }
}
