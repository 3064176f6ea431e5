/*
 * Turns Revit elements into dimensions, text notes, underlines and tags in one view.
 * MeasureElementsInner asks the supplied factory for a SystemMeasurementInfo. The lazy Measure
 * iterator then measures every info, ManageMeasurements joins the results and registers them in a
 * MeasurementManager, and GetTotalMeasurements appends the totals. The resulting DimensionMeasure
 * objects become dimensions inside a sub-transaction, and notes, tags and text moves are added
 * afterwards. MeasureElement is a separate path that dimensions the faces of a single element. All
 * paths share the injected measurer, dimensioner, view provider and document provider. IsVertical
 * and IsHorizontal judge directions against the measurer's up and right directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.GeometryAnalyzer.GeometryParsers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Service;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.Common.Selectors;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.CollectionExtensions;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.DimensionsUtils;
using GarveDex.WorkshopDrawings.Dimensioning.Text;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using GarveDex.WorkshopDrawings.TextNote.Underline;
using GarveDex.WorkshopDrawings.Tag.TagAsTextNote;
using GarveDex.WorkshopDrawings.TextNote.TextNotePossition;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings.TextNote.Persistance;
using GarveDex.Revit.Extentions.Utilities;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Besides the two offsets and the Measurer and Dimensioner setters, nothing here writes the
    /// fields after construction. Each measuring call builds its own manager and measurement data.
    /// </summary>
    public class ElementMeasurerGeneric
    {
        #region private Fields

        /// <summary>
        /// Produces the raw measurements. Its UpDirection and RightDirection are the reference axes
        /// that IsVertical and IsHorizontal compare against.
        /// </summary>
        private IMeasurer _measurer;
        /// <summary>
        /// Only the public CreateDimensions path, reached from MeasureElement, uses this
        /// dimensioner. MeasureElementsInner creates a fresh Dimensioner for each measurement
        /// instead.
        /// </summary>
        private IDimensioner _dimensioner;
        /// <summary>
        /// Provide is called again at each use rather than cached, so every step reads whatever
        /// view the provider returns at that moment.
        /// </summary>
        private IProvider<View> _viewProvider;
        /// <summary>
        /// Built in Initialize on top of the point comparer. It decides whether a direction counts
        /// as vertical or horizontal.
        /// </summary>
        private IEqualityComparer<XYZ> _parallelVectorEqualityComparer;
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        /// <summary>
        /// Writes each created dimension's MeasurementSettingsFromDimensionConfig onto that
        /// dimension at the end of the private CreateDimensions.
        /// </summary>
        private readonly IValueSetter<Dimension, MeasurementSettingsFromDimensionConfig> _dimesnionSettingsPersister = new DimensionSettingsPersister();
        /// <summary>
        /// Supplies the document for the sub-transaction, for element lookups by id and for the
        /// fallback DimensionTypeProvider.
        /// </summary>
        private readonly IProvider<Document> _docProvider;
        private IDictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>> _elementMeasuresToIncludeMap;

        #endregion

        #region properties

        /// <summary>
        /// Defaults to 1 in Initialize. MeasureElement(Element) copies it into a new rule, and
        /// CreateDimensions offsets each total dimension by twice this value, which is 2 with the
        /// default.
        /// </summary>
        public double BaseOffset { get; set; }
        /// <summary>
        /// Defaults to 1. MeasureElement hands it to the outer MeasurementSorter and hands its
        /// negation to the inner sorter used for openings.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// The setter rejects null with ArgumentNullException. The constructors assign the field
        /// directly and do not run that check.
        /// </summary>
        public IMeasurer Measurer
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Dimensioner cannot be null");
                }

                _measurer = value;
            }

            get { return _measurer; }
        }

        /// <summary>
        /// Follows the same null rule as Measurer.
        /// </summary>
        public IDimensioner Dimensioner
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Dimensioner cannot be null");
                }

                _dimensioner = value;
            }

            get { return _dimensioner; }
        }

        public IProvider<View> ViewProvider => _viewProvider;

        #endregion

        #region constructors

        /// <summary>
        /// The measurer receives the view that the provider returns at construction time. A
        /// separate provider instance is kept for all later Provide calls.
        /// </summary>
        public ElementMeasurerGeneric(UIDocument uiDoc) : this(
        new Measurer(new ActiveViewProvider(uiDoc).Provide()),
        new Dimensioner(),
        new ActiveViewProvider(uiDoc),
        new QuickProvider<Document>(uiDoc.Document))
        { }


        /// <summary>
        /// Queries the given provider once to create the measurer and keeps that same provider for
        /// every later view lookup.
        /// </summary>
        public ElementMeasurerGeneric(UIDocument uiDoc, IProvider<View> viewProvider) : this(
        new Measurer(viewProvider.Provide()),
        new Dimensioner(),
        viewProvider,
        new QuickProvider<Document>(uiDoc.Document))
        { }

        /// <summary>
        /// Fields are stored without null checks. Initialize runs last because the filters it
        /// builds take _viewProvider.
        /// </summary>
        public ElementMeasurerGeneric(
         IMeasurer measurer,
         IDimensioner dimensioner, IProvider<View> viewProvider, IProvider<Document> docProvider)
        {
            _measurer = measurer;
            _dimensioner = dimensioner;
            _viewProvider = viewProvider;
            _docProvider = docProvider;
            Initialize();
        }

        #endregion

        #region Measure

        /// <param name="createdTags">Out. Dimension creadas y sus Tags creados.</param>
        /// <param name="splitDimensions">
        /// Si <see cref="Measurement.SplitSettings"/> no es nulo las dimensiones se dividen en 
        /// <see cref="Measurement.SplitSettings.MaxNumberOfDimensionsToSplitInto"/> cantidad de dimensiones.Ej.: Si la propiedad valiera 2, dividir치 a cada cota en 2.
        /// Sera bueno para los grids tal que repitan la misma cota. 
        /// </param>
        public IList<Dimension> MeasureElements(IEnumerable<ElementOrLinkedElement> elements, IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> elementMeasureBuilder, 
                                                MeasurementManager measurementManager, ISmartDimensionsAvailableParameterFilters parametersProvider, out List<Element> createdTextNotes, out IList<DimensionAndTag> createdTags, bool createTextNotes = true,
                                                bool createTags =true, bool splitDimensions = true, Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy> positionStrategyProvider = null, bool moveOutIntersectedDimensionText = false)
        {
            // Runs the full pipeline and keeps only the Dimension half of each pair. The out lists
            // are filled exactly as MeasureElementsInner fills them.
            return MeasureElementsInner(elements, elementMeasureBuilder, measurementManager,
                                        parametersProvider, out createdTextNotes, out createdTags, createTextNotes,
                                        createTags, splitDimensions, positionStrategyProvider, moveOutIntersectedDimensionText).Select(x => x.Item1).ToList();
        }

        /// <param name="createdTags">Out. Dimension creadas y sus Tags creados.</param>
        /// <param name="splitDimensions">
        /// Si <see cref="Measurement.SplitSettings"/> no es nulo las dimensiones se dividen en 
        /// <see cref="Measurement.SplitSettings.MaxNumberOfDimensionsToSplitInto"/> cantidad de dimensiones.Ej.: Si la propiedad valiera 2, dividir치 a cada cota en 2.
        /// Sera bueno para los grids tal que repitan la misma cota. 
        /// </param>
        public IList<Tuple<Dimension,DimensionMeasure>> MeasureElementsInner(IEnumerable<ElementOrLinkedElement> elements, IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> elementMeasureBuilder,
                                                MeasurementManager measurementManager, ISmartDimensionsAvailableParameterFilters parametersProvider, out List<Element> createdTextNotes, out IList<DimensionAndTag> createdTags, bool createTextNotes = true,
                                                bool createTags = true, bool splitDimensions = true, Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy> positionStrategyProvider = null, bool moveOutIntersectedDimensionText = false)
        {
            // The view is fetched once here and reused for dimension creation, underlines and
            // corner joining.
            View view = _viewProvider.Provide();
           
            #region Acotar

            // Created up front so that the out parameter holds an empty list when text notes are
            // off or their creation fails.
            createdTextNotes = new List<Element>();
            SystemMeasurementInfo measurements = elementMeasureBuilder.Create(elements);

            // Measure is an iterator, so nothing is measured at this point. The measuring, joining
            // and total building all run when CreateDimensions below enumerates the sequence,
            // which places that work inside the sub-transaction. Enumerating it a second time
            // would rerun the whole pipeline and register the measurements again.
            var dimensionMeasures = Measure(elements, elementMeasureBuilder, measurementManager, measurements);
            var t =SubTransactionUtilities.Start(_docProvider.Provide());
            // A dimension needs at least two references, so measurements holding a single segment
            // are passed over.
            var createdDimensions = CreateDimensions(dimensionMeasures.Where(m => m.Measurement.MeasureSegments.Count > 1), view);
            // The commit comes after CreateDimensions has returned its list, so all lazy measuring
            // and dimension creation have finished by then.
            SubTransactionUtilities.Commit(t);

            #endregion

            #region CreateTextNotes

            // Notes, underlines and corner joins share one try block. A failure there leaves the
            // dimensions in place and keeps whatever had already been added to createdTextNotes.
            if (createTextNotes)
            {
                try
                {
                    // Keeps pairs that are not marked as a diagonal total and whose measurement
                    // asks for text notes. A null settings object passes the first test: negating
                    // null gives null, and ?? turns that into true. A null measurement fails the
                    // second test, because a null CreateTextNotes falls back to false.
                    List<Tuple<Dimension, DimensionMeasure>> dimensionsToCreateTextNotesAtt = createdDimensions
                        .Where(x => !x.Item2.Measurement?.MeasurementSettingsFromDimensionConfig?.IsDiagonalTotalDimension ?? true).Where(x => x.Item2.Measurement?.CreateTextNotes?? false).ToList();

                    // Notes are created first because the underlines and corner joins are built
                    // from the extended info that comes back.
                    var createdTextNotesExtendedInfo = CreateTextNotes(measurementManager, dimensionsToCreateTextNotesAtt, parametersProvider,measurements.MeasureConfiguration.Settings.TextNoteAnnotationSettings);

                    createdTextNotes.AddRange(createdTextNotesExtendedInfo.Select(x => x.TNote));
                    var createdUnderlines = CreateUnderlines(view, createdTextNotesExtendedInfo, measurements.MeasureConfiguration.Settings.TextNoteAnnotationSettings);
                    createdTextNotes.AddRange(createdUnderlines);
                    // Corner joining happens only in JoinByCorners mode, and it reuses the same
                    // pairs that were selected for notes.
                    if (measurements.MeasureConfiguration.Settings.TextNoteAnnotationSettings.TextNoteUnderlinesMode == TextNoteUnderlinesMode.JoinByCorners)
                    {
                        var dimensionByCornerJoiner = new DimensionByCornerJoiner(view, measurements.MeasureConfiguration.Settings.TextNoteAnnotationSettings, measurementManager.GetBoundOfMesurement(), new DetailLineStyleSetter(_docProvider.Provide()));
                        // Pairs whose dimension curve runs along the view's up direction go in as
                        // the second argument, and those along the right direction go in as the
                        // first. A dimension along neither direction takes no part in corner
                        // joining.
                        var horizontalDimensions = dimensionsToCreateTextNotesAtt.FindAll(x => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(x.Item1?.Curve), view.UpDirection));
                        var verticalDimensions = dimensionsToCreateTextNotesAtt.FindAll(x => VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(x.Item1?.Curve), view.RightDirection));
                        dimensionByCornerJoiner.JoinDimensionsByCorner(verticalDimensions, horizontalDimensions);
                        // The corner lines drawn by the joiner are reported through
                        // createdTextNotes, together with the notes and underlines.
                        createdTextNotes.AddRange(dimensionByCornerJoiner.CreatedCorners);

                    }
                }
                catch
                { }
            }
            List<Tuple<Dimension, DimensionMeasure>> toRemove = new List<Tuple<Dimension, DimensionMeasure>>();
            List<Tuple<Dimension, DimensionMeasure>> toRemain = new List<Tuple<Dimension, DimensionMeasure>>();
            // With splitting on, every created dimension whose split settings ask for the equality
            // formula gets the equality display parameter set. Both lists end up holding every
            // pair.
            if (splitDimensions)
            {
                foreach (var item in createdDimensions)
                {
                    if (item.Item2?.SplitSettings?.UseEqualityFormula ?? false)
                    {
                        ParameterUtilsAc.SetParameterValue(item.Item1, BuiltInParameter.DIM_DISPLAY_EQ, 2);//Equality Formula=2.
                    }
                    toRemove.Add(item);
                    toRemain.Add(item);
                }
                createdDimensions = toRemove;
            }
            else
            {
                // Without splitting, tags are built for the same pairs that are returned.
                toRemain = createdDimensions;
            }

            #endregion

            #region CreateTags

            // Tags cover only pairs whose note settings ask for tags. The per-dimension branch of
            // CreateTextNotes skips exactly those pairs.
            if (createTags)
            {
                createdTags = CreateTagsAsTextNotes(measurementManager, toRemain, positionStrategyProvider);
            }
            else
            {
                // createdTags is an out parameter, so it must be assigned on this path too.
                createdTags = new List<DimensionAndTag>();
            }

            #endregion

            #region MoveOutDimensionText

            // Each returned dimension is handed to MoveOutOverlaidText only after notes and tags
            // have been placed.
            if (moveOutIntersectedDimensionText)
            {
                DimensionTextAdjuster dimensionTextAdjuster = new DimensionTextAdjuster();
                createdDimensions.ForEachExt(x => dimensionTextAdjuster.MoveOutOverlaidText(x.Item1));
            }

            #endregion        

            // Pairs come back in creation order: manager measurements first, then totals. Each
            // split piece is its own pair.
            return createdDimensions;
        }

        /// <summary>
        /// Places lines under the given notes according to the settings. Any exception yields an
        /// empty list, so the caller carries on.
        /// </summary>
        private List<Element> CreateUnderlines(View view,  List<TextNoteExtendedInfo> createdTextNotes, TextNoteAnnotationSettings settings)
        {
            try
            {
                return new TexNoteUnderlinePlacer(_viewProvider.Provide(), settings, createdTextNotes,new DetailLineStyleSetter(_docProvider.Provide()))
                    .CreateTextNoteLines();
            }
            catch
            { }
            return new List<Element>();
        }
        /// <summary>
        /// Chooses between two note builders. In smart-assemblies placement mode, or when
        /// underlines are Connected, all pairs go at once to a single
        /// DefaultSmartAssembliesTextNoteCreator. Otherwise each pair gets its own
        /// TextNoteManagerSmartDimensions, and they share one position strategy. An exception
        /// outside the per-pair try returns the notes gathered so far, possibly none.
        /// </summary>
        private List<TextNoteExtendedInfo> CreateTextNotes(MeasurementManager measurementManager, List<Tuple<Dimension, DimensionMeasure>> createdDimensions, ISmartDimensionsAvailableParameterFilters documentParametersProvider, TextNoteAnnotationSettings settings)
        {
            List<TextNoteExtendedInfo> tNotes = new List<TextNoteExtendedInfo>();
            try
            {
                // An empty input returns an empty list without touching the view or the bounds.
                if (createdDimensions.Any())
                {
                    View myView = _viewProvider.Provide();
                    // Both the measurement bound and the dimension bound are passed to every note
                    // creator and strategy below.
                    FourBoundingPlanes measurementBound = measurementManager.GetBoundOfMesurement();
                    // Derived from the measurement bound together with the created dimensions in
                    // the current view.
                    FourBoundingPlanes dimBound = measurementManager.GeBoundsOfDimensions(measurementBound, createdDimensions, _viewProvider.Provide());
                    // One formula evaluator, built from the document and the available parameter
                    // filters, serves every note.
                    var textNoteFormulaEvaluator = new TextNoteFormuleEvaluatorFactory(_docProvider.Provide(), documentParametersProvider).Create();
                    if (settings.TextNotePlacementMode == TextNotePlacementMode.DimensionWithTextNoteSmartAssemblies || settings.TextNoteUnderlinesMode == TextNoteUnderlinesMode.Connected)
                    {
                        // Each pair is flattened into a DimensionAndTextNoteInfo. It carries the
                        // text, note settings, side, rule category, group and total flag taken
                        // from the pair's measurement.
                        var dims = createdDimensions.Select(x => new DimensionAndTextNoteInfo()
                        {
                            Dimension = x.Item1,
                            MainTextNoteSettings = x.Item2.Measurement.MainTextNoteSettings,
                            Position = x.Item2.Measurement.SimplifiedDimensionPositionOnSide,
                            TextNoteText = x.Item2.Measurement.TextNoteText,
                            RuleCategory = x.Item2.Measurement.RuleCategory,
                            RuleGroupId = x.Item2.Measurement.RuleGroupId,
                            IsTotal = x.Item2.Measurement.IsTotalMeasurement
                        }).ToList();
                        var textNoteCreator = new DefaultSmartAssembliesTextNoteCreator(measurementBound,dimBound,settings,null,myView,textNoteFormulaEvaluator);
                        tNotes = textNoteCreator.CreateTextNotes(dims);
                    }
                    else
                    {
                        // The lambda is built and invoked at once. It picks a strategy through
                        // TexNotePositionStrategyPicker unless the placement mode counts as
                        // default smart assemblies, in which case
                        // DefaultSmartDimesnionsTextNotePositionStrategy is used. Either way, a
                        // single strategy instance serves every pair below.
                        var textNoteStrategy = new Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy>((v, b, b1) =>
                        {
                            if (!settings.TextNotePlacementMode.IsDefaultSmartAssemblies())
                            { 
                                return (new TexNotePositionStrategyPicker(v,settings,b,b1)).GetStrategy();
                            }
                            return (new DefaultSmartDimesnionsTextNotePositionStrategy(v, b, b1));
                        }).Invoke(myView, measurementBound, dimBound);

                        foreach (var dim in createdDimensions)
                        {
                            // A note is made only when there is text, the measurement asks for
                            // notes and its settings do not send it to tags. Pairs with
                            // CreateTagsIfTagTypeIsSet are left for CreateTagsAsTextNotes.
                            if (dim.Item2.Measurement?.TextNoteText != null && dim.Item2.Measurement.CreateTextNotes
                                && !dim.Item2.Measurement.MainTextNoteSettings.TextNoteSettings.CreateTagsIfTagTypeIsSet)
                            {
                                // A failure on one pair skips only that pair, so the remaining
                                // pairs still get notes.
                                try
                                {
                                    // A new manager is built for each pair because its text note
                                    // type, rule category and group come from that pair's
                                    // measurement. The note type is read again from the document
                                    // by id.
                                    TextNoteExtendedInfo tNote = new TextNoteManagerSmartDimensions(measurementBound,
                                        _docProvider.Provide().GetElement(dim.Item2.Measurement
                                            .MainTextNoteSettings.TextNoteSettings.TextNoteType.Id) as TextNoteType, myView, textNoteFormulaEvaluator,
                                        dim.Item2.Measurement.RuleCategory, dim.Item2.Measurement.RuleGroupId,textNoteStrategy).CreateTextNotesSmartDimensions(
                                        dim.Item1,
                                        dim.Item2.Measurement.SimplifiedDimensionPositionOnSide,
                                        dim.Item2.Measurement.MainTextNoteSettings.Formula,
                                        dim.Item2.Measurement.TextNoteText,
                                        dim.Item2.Measurement.MainTextNoteSettings.TextNoteSettings,
                                        dim.Item2.Measurement.IsTotalMeasurement);
                                    if (tNote != null)
                                    {
                                        tNotes.Add(tNote);
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                }
            }
            catch
            { }
            return tNotes;
        }
    
        /// <summary>
        /// Creates tag-like notes for pairs whose settings ask for tags and whose measurement asks
        /// for notes, and returns each one with its dimension. One position strategy serves all
        /// pairs. A failure on one pair skips it, and a failure outside the loop returns what had
        /// been gathered.
        /// </summary>
        IList<DimensionAndTag> CreateTagsAsTextNotes(MeasurementManager measurementManager, List<Tuple<Dimension, DimensionMeasure>> createdDimensions, Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy> positionStrategyProvider = null)
        {
            List<DimensionAndTag> createdTags = new List<DimensionAndTag>();
            try
            {
                if (createdDimensions.Any())
                {
                    // Passed to every tag manager so that elements are grouped by
                    // ElementGroupingByMeasureConfig's group id.
                    Func<Element, int> elementCategorizer = e => ElementGroupingByMeasureConfig.GetGroupId(e);

                    var planes = measurementManager.GetBoundOfMesurement();
                    var view = _viewProvider.Provide();
                    // By default, the counterclockwise strategy receives the measurement bound for
                    // both of its plane arguments. A supplied provider replaces it and receives
                    // that same bound twice.
                    ITextNotePossitionStrategy strategy = new CounterclockwiseStrategy(view, planes,planes);
                    if (positionStrategyProvider != null)
                    {
                        strategy = positionStrategyProvider(view, planes, planes);
                    }

                    foreach (var dim in createdDimensions)
                    {
                        if (dim.Item2.Measurement.MainTextNoteSettings.TextNoteSettings.CreateTagsIfTagTypeIsSet && dim.Item2.Measurement.CreateTextNotes)
                        {
                            try
                            {
                                TagAsTextNoteManager tagManager = new TagAsTextNoteManager(planes, view,
                                    dim.Item2.Measurement.MainTextNoteSettings.TextNoteSettings, strategy, dim.Item2.Measurement.RuleCategory, dim.Item2.Measurement.RuleGroupId,elementCategorizer);
                                // The tag type comes from the measurement's TagType id. A type
                                // that is not a FamilySymbol becomes null through the as cast.
                                var tagType = _docProvider.Provide().GetElement(dim.Item2.Measurement.TagType?.Id) as FamilySymbol;
                                var def = tagManager.CreateTagAsTextNote(dim.Item1, dim.Item2.Measurement.SimplifiedDimensionPositionOnSide, tagType);
                                if (def != null)
                                {
                                    createdTags.Add(new DimensionAndTag(dim.Item1, def));
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch
            { }
            return createdTags;
        }
    
        /// <summary>
        /// Dimensions one element with a fresh rule whose only explicitly set value is this
        /// instance's BaseOffset.
        /// </summary>
        public IList<Dimension> MeasureElement(Element element)
        {
            return MeasureElement(element, new ElementMeasureRule() { BaseOffset = BaseOffset });
        }

        /// <summary>
        /// Outside faces get outer dimensions through MeasureFacesJoined. The inner faces come back
        /// through the out list and get opening dimensions only when the rule includes openings.
        /// Without a supplied view, the provider's view is used.
        /// </summary>
        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule, View myView = null)
        {
            View view = myView != null ? myView : _viewProvider.Provide();
            IList<FaceAndTransfom> groupFacesAndInnerTransforms = null;
            IList<FaceAndTransfom> outsideFaces = InnerFacesParser.OutsideFaces(element, out groupFacesAndInnerTransforms , view);
            
            // With no outside faces, nothing is measured, openings included.
            if (outsideFaces.Count == 0)
            {
                return new List<Dimension>();
            }

            MeasurementSorter outerSorter = new MeasurementSorter(rule.BaseOffset, Offset, view.Scale);
            // Both offsets are negated, so openings are sorted with the opposite sign from the
            // outer dimensions. For example, an opening base offset of 1 becomes -1 and the
            // default Offset of 1 becomes -1.
            MeasurementSorter innerSorter = new MeasurementSorter(-rule.OpeningSettings.BaseOffset, -Offset, view.Scale);
            FacesMeasurement faceMeasurement = _measurer.MeasureFacesJoined(outsideFaces, element, rule);
            List<Dimension> createdDimensions = CreateDimensions(faceMeasurement, view, outerSorter, rule);

            if (rule.OpeningSettings.IncludeOpenings)
            {
                if (createdDimensions == null)
                {
                    createdDimensions = new List<Dimension>();
                }
                // Openings use MeasureFaces on the inner faces and their transforms, not the
                // joined variant used for the outside faces.
                FacesMeasurement faceMeasurement1 = _measurer.MeasureFaces(groupFacesAndInnerTransforms);
                createdDimensions.AddRange(CreateDimensions(faceMeasurement1, view, innerSorter, rule));
            }

            return createdDimensions;
        }

        /// <summary>
        /// Assembles the final measurement sequence. When the configuration's global geometry has
        /// measures, an AssemblyDimensionManager builds them for the main element, and each one is
        /// wrapped in its own MeasurementInfo before the regular pass. Manager measurements are
        /// yielded before totals. Because this is an iterator, the body runs only on enumeration
        /// and runs again on each enumeration.
        /// </summary>
        private IEnumerable<DimensionMeasure> Measure(IEnumerable<ElementOrLinkedElement> elements, IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> elementMeasuresFactory, MeasurementManager measurementManager,
             SystemMeasurementInfo systemMeasure)
        {
            if (systemMeasure.MeasureConfiguration.GlobalGeometry.HasMeasures())
            {
                AssemblyDimensionManager assemblyMeasurer = new AssemblyDimensionManager();
                // The cast yields null when the view is not a ViewSection, and that null is passed
                // on unchanged.
                ViewSection section = _viewProvider.Provide() as ViewSection;
                var mainElement = assemblyMeasurer.GetMainElement(elements, section);
                var measures = assemblyMeasurer.CreateDimensionsAndTags(systemMeasure.MeasureConfiguration.GlobalGeometry,
                        mainElement, section,false);
                // The configuration-based factory supplies its own dimension type provider. Any
                // other factory falls back to a DimensionTypeProvider over the document provider,
                // as does a configuration factory whose provider is null.
                var dimensionTypeProvider = ((elementMeasuresFactory as SystemMeasurementInfoFactoryByConfiguration)?
                    .GetDimensionTypeProvider())
                    ?? new DimensionTypeProvider(_docProvider);
                foreach (var measure in measures)
                {

                    // Each global measure gets its own info so that it keeps its own sides, which
                    // are derived from the measure's simplified position.
                    MeasurementInfo measurements = MeasurementInfo.GetEmpty();
                    measurements.Measurements.Add(measure);
                    measurements.VerticalSide = measure.FromSimplifiedDimensionPositionToVerticalSide();
                    measurements.HorizontalSide = measure.FromSimplifiedDimensionPositionToHorizontalSide();

                    // The same type, looked up by the global dimension type id, is set on both the
                    // info and the measure.
                    measurements.DimensionType = measure.DimensionType = dimensionTypeProvider.Provide(systemMeasure.MeasureConfiguration.GlobalGeometry.Global.DimensionType?.Id);//Depende de configuracion.
                    systemMeasure.MeasureInfos.Add(measurements);
                }
            }
            // Measures every info, including the ones just added for global geometry, before any
            // joining takes place.
            Measure(systemMeasure);

            // Must run before GetTotalMeasurements, which reads the totals the manager collected
            // here.
            ManageMeasurements(measurementManager, systemMeasure);

            var totalMeasurements = GetTotalMeasurements(measurementManager, systemMeasure);
            // AllMeasurements is read after ManageMeasurements, so it reflects every join and
            // filter applied there.
            foreach (var dimMeasure in (measurementManager.AllMeasurements.Select(m => new DimensionMeasure(m, m.DimensionType, m.TagType,m.SplitSettings))))
            {
                yield return dimMeasure;
            }
            foreach (var dimMeasure in (totalMeasurements.Select(m => new DimensionMeasure(m, m.DimensionType, m.TagType, m.SplitSettings))))
            {
                yield return dimMeasure;
            }
        }

        /// <summary>
        /// Realiza una medicion de cada informacion de medicion y le asigna su configuracion.
        /// </summary>
        private void Measure(SystemMeasurementInfo systemMeasure)
        {
            // Every measurement produced for an info inherits that info's dimension type, split,
            // tag, text and rule settings, so later steps can work from the measurement alone.
            foreach (var measureInfo in systemMeasure.MeasureInfos)
            {
                var measurements = _measurer.Measure(measureInfo);
                measurements.ForEachExt(m =>
                {
                    m.DimensionType = measureInfo.DimensionType;
                    m.SplitSettings = measureInfo.SplitSettings;
                    m.TagType = measureInfo.TagType;
                    m.TextNoteText = measureInfo.TextNoteText;
                    m.CreateTextNotes = measureInfo.CreateTextNotes;
                    m.MainTextNoteSettings = measureInfo.MainTextNoteSettings;
                    m.RuleCategory = measureInfo.RuleCategory;
                    m.RuleGroupId = measureInfo.RuleGroupId;
                    // The text of the element position is appended to the rule id, so one rule
                    // applied to elements in different positions yields different ids.
                    m.RuleUid = measureInfo.RuleUid + measureInfo.ElementPositionInView.ToString();
                    m.FlipDimension = measureInfo.FlipDimension;
                    m.AddTotalMeasurementsMode = measureInfo.AddTotalMeasurementsMode;
                    m.AppliesToGroupedElement = measureInfo.GroupingApplied();
                    m.GroupElementEqualityComparer = measureInfo.ElementEqualityComparer;
                    // Built from the info's sides, text, note settings, join flag and split
                    // settings, plus the measurement's own Tag.
                    m.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(measureInfo.VerticalSide, measureInfo.HorizontalSide, measureInfo.TextNoteText, measureInfo.MainTextNoteSettings,false,measureInfo.JoinMeasures, false, 
                        measureInfo.SplitSettings, m.Tag);
                    try
                    {
                        // Counts distinct measured elements: the element ids of the segments plus
                        // the ids of duplicate references that equal no segment. Example: segments
                        // on elements A, B and B plus a non-matching duplicate on C give 3.
                        var r = m.MeasureSegments.Select(x => x.Value.ElementId).Concat(
                                m.DuplicateReferences.Where(d => !m.MeasureSegments.Any(ms => ms.Value.EqualTo(d.Value))).Select(x => x.Value.ElementId)).Distinct().Count();
                        m.MeasurementSettingsFromDimensionConfig.TotalMeasuredElementWithoutTotal = r;
                    }
                    catch
                    {
                        // If that count throws, the fallback adds TotalSegements and the duplicate
                        // count without removing repeats.
                        m.MeasurementSettingsFromDimensionConfig.TotalMeasuredElementWithoutTotal = m.TotalSegements + m.DuplicateReferences.Count;
                    }
                });
                // Measurements are appended, so anything already in the info's list, such as a
                // global measure, stays ahead of them.
                measureInfo.Measurements.AddRange(measurements);
            }
        }

        #endregion

        #region create Dimensions

        /// <summary>
        /// Dimensions one element's face measurement with this instance's dimensioner. A local
        /// MeasurementManager collects the totals and the per-face measurements, each offset by the
        /// side sorter. Only its unique measurements become dimensions, and null results are
        /// dropped.
        /// </summary>
        public List<Dimension> CreateDimensions(FacesMeasurement faceMeasurement, View view, MeasurementSorter sideSorter, ElementMeasureRule rule)
        {
            double snapDist = 0;
            // snapDist stays 0 unless the dimensioner's type yields a snap distance through the
            // Maybe wrapper.
            Maybe<DimensionType>.Some(_dimensioner.DimensionType).Do(d => snapDist = d.GetSnapDistance());

            // A fresh manager for each call keeps this element's measurements apart from those of
            // other calls.
            MeasurementManager manager = new MeasurementManager(view.RightDirection, view.UpDirection,sideSorter, view);
            // Totals are registered before the side moves and before the face measurements are
            // added.
            manager.AddTotal(faceMeasurement.TotalHorizontal);
            manager.AddTotal(faceMeasurement.TotalVertical);
            //No se puede mover a los costados si es sloped str framing
            if(faceMeasurement.TotalHorizontal != null && !faceMeasurement.TotalHorizontal.IsSlopedStrFraming())
            {
                manager.MoveToSide(faceMeasurement.TotalHorizontal, rule.VerticalTotalDimensionSide, rule.HorizontalTotalDimensionSide);
            }
            if (faceMeasurement.TotalVertical != null && !faceMeasurement.TotalVertical.IsSlopedStrFraming())
            {
                manager.MoveToSide(faceMeasurement.TotalVertical, rule.VerticalTotalDimensionSide, rule.HorizontalTotalDimensionSide);
            }

            var measurments = faceMeasurement.Measurements?.ToList();
            if (measurments != null)
            {
                // Every face measurement is offset, but only those with more than one segment
                // reach the manager.
                measurments.ForEachExt(m =>
                {
                    sideSorter.OffsetDimension(m, snapDist, 0);
                });
                manager.AddRange(measurments.Where(m => m.TotalSegements > 1));
            }

            // The vertical total goes to the left or right of the view, as the rule chooses. When
            // the horizontal total IsSlopedStrFraming, PickVector chooses between that total's
            // real measuring direction and the side vector. The dimension is offset by twice
            // BaseOffset, which is 2 with the default of 1.
            if (rule.MeasureVerticalTotal)
            {
                if (faceMeasurement.TotalVertical?.TotalSegements > 0)
                {
                    XYZ direction = rule.VerticalTotalDimensionSide == HorizontalDirection.Left
                        ? -view.RightDirection
                        : view.RightDirection;
                    if(faceMeasurement.TotalHorizontal != null && faceMeasurement.TotalHorizontal.IsSlopedStrFraming())//caso de cota total en sloped
                    {
                        direction = VectorUtils.PickVector(faceMeasurement.TotalHorizontal.RealMeasurementDirectionInSlopedStrFraming, direction);
                    }
                    sideSorter.OffsetDimension(faceMeasurement.TotalVertical, direction, snapDist, 2 * BaseOffset);
                    manager.Add(faceMeasurement.TotalVertical);
                }
            }

            // The horizontal total follows the same pattern toward the bottom or top. In the
            // sloped case it uses the perpendicular of the real measuring direction.
            if (rule.MeasureHorizontalTotal)
            {
                if (faceMeasurement.TotalHorizontal?.TotalSegements > 0)
                {
                    XYZ direction = rule.HorizontalTotalDimensionSide == VerticalDirection.Bottom
                        ? -view.UpDirection
                        : view.UpDirection;
                    if(faceMeasurement.TotalHorizontal.IsSlopedStrFraming())//caso de cota total en sloped
                    {
                        direction = VectorUtils.PickVector(faceMeasurement.TotalHorizontal.PerpendicularToRealMeasurementDirectionInSlopedStrFraming, direction);
                    }
                    sideSorter.OffsetDimension(faceMeasurement.TotalHorizontal, direction, snapDist,
                        2 * BaseOffset);
                    manager.Add(faceMeasurement.TotalHorizontal);
                }
            }

            // One measurement may produce several dimensions, so SelectMany flattens them into a
            // single list.
            return manager.UniqueMeasurements.SelectMany(m => _dimensioner.CreateDimension(view, m)).Where(d => d != null).ToList();
        }
        /// <summary>
        /// A new Dimensioner for each measurement stops one measurement's type and split settings
        /// from carrying into the next. The type is fetched again from the document by id. Every
        /// resulting dimension, including each split piece, is paired with its DimensionMeasure.
        /// </summary>
        private List<Tuple<Dimension, DimensionMeasure>> CreateDimensions(IEnumerable<DimensionMeasure> measurements, View view)
        {
            IDimensioner tempDimensioner;
            var doc = _docProvider.Provide();
            List<Tuple<Dimension, DimensionMeasure>> dims = new List<Tuple<Dimension, DimensionMeasure>>();
            foreach (var dimMeasure in measurements)
            {
                tempDimensioner = new Dimensioner();
                dimMeasure.DimensionType.Do(d => tempDimensioner.DimensionType = doc.GetElement(d.Id) as DimensionType);
                tempDimensioner.SplitSettings = dimMeasure.SplitSettings;
                var doDims = tempDimensioner.CreateDimension(view, dimMeasure.Measurement);
                foreach (var dim in doDims)
                {
                    if(dim!=null)
                        dims.Add(new Tuple<Dimension, DimensionMeasure>(dim, dimMeasure));
                }
            }
            // Settings are persisted only after all dimensions exist. A null settings object is
            // handed to the persister as it is.
            dims.ForEach(dim => _dimesnionSettingsPersister.SetValue(dim.Item1, dim.Item2?.Measurement?.MeasurementSettingsFromDimensionConfig));
            return dims;
        }
        #endregion

        #region ManageMeasurements

        /// <summary>
        /// Decides which measurements are merged and in what order they reach the manager. Totals
        /// of total measurables go in first. Grids and levels may be fetched from the whole view
        /// and merged into infos that include them. Join infos are routed into eight joiners keyed
        /// by element position and measuring direction, with parts, columns and section grids or
        /// levels placed afterwards beside existing groups. Non-joined infos are then filtered and
        /// added. Finally, diagonals are offset and everything is joined to the totals.
        /// </summary>
        private void ManageMeasurements(MeasurementManager manager, SystemMeasurementInfo systemMeasure)
        {
            // Joiner names read element position first, then measuring direction. For example,
            // horizontalElementVertical merges the vertical measurements of horizontally placed
            // elements.
            MeasurementsJoiner horizontalElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner verticalElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner verticalElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner horizontalElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner sectionElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner sectionElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner diagonalElementVerticalMeasurementsJoiner = new MeasurementsJoiner();
            MeasurementsJoiner diagonalElementHorizontalMeasurementsJoiner = new MeasurementsJoiner();
            // Used only for non-joined infos whose first measurement is diagonal.
            MeasurementJoinerToHost diagonalJoiner =
                new MeasurementJoinerToHost(_viewProvider.Provide());

            View view = ViewProvider.Provide();


            // Totals without segments are not registered.
            systemMeasure.TotalMeasurables.ForEachExt(measurable =>
            {
                var horzTotal = measurable.GetHorizontalTotal(view);
                var vertTotal = measurable.GetVerticalTotal(view);
                if (horzTotal.TotalSegements > 0)
                {
                    manager.AddTotal(horzTotal);
                }
                if (vertTotal.TotalSegements > 0)
                {
                    manager.AddTotal(vertTotal);
                }
            });
            // An info counts as a grid or level by the instance of its first measurable. An info
            // with no measurables counts as neither.
            var gridMeasures = systemMeasure.MeasureInfos.FindAll(info =>
                info.Measurables.FirstOrDefault()?.Element?.Instance is Grid).ToList();
            var levelMeasures = systemMeasure.MeasureInfos.FindAll(info =>
                info.Measurables.FirstOrDefault()?.Element?.Instance is Level).ToList();

            bool includeAllGridsAndLevels = false;

            // Grids and levels are gathered only when some info includes them. A whole-view fetch
            // of a kind happens only if the system has no infos of that kind and some info asks
            // for it. Example: no grid infos plus one info with IncludeGrids sets
            // includeAllGridsAndLevels to true.
            if (systemMeasure.MeasureInfos?.Any(info => info.IncludeToMeasureSettings?.HasIncludes() ?? false) ?? false)
            {
                includeAllGridsAndLevels = !gridMeasures.Any()
                                           && systemMeasure.MeasureInfos.Any(
                                               info => info.IncludeToMeasureSettings.IncludeGrids);
                var includeAllLevels = !levelMeasures.Any()
                                       && systemMeasure.MeasureInfos.Any(
                                           info => info.IncludeToMeasureSettings.IncludeLevels);
                try
                {
                    // A temporary grids-and-levels configuration is built, its elements are
                    // selected from the view, and they are measured with Measure. Linked models
                    // are included when the configuration says so. An exception ends this block
                    // and keeps whichever lists had already been set.
                    var config = new DefaultMeasureConfigurationFactory().
                        CreateGridsAndLevelsConfiguration("Temp Grids and Levels", includeAllGridsAndLevels, includeAllLevels);
                    Document doc = _viewProvider.Provide().Document;
                    EmptyAvailableParametersProvider provider = new EmptyAvailableParametersProvider();
                    ElementMeasureBuilderByConfigurationFactory bf =
                        new ElementMeasureBuilderByConfigurationFactory(
                            new MeasureGroupRepository(provider),
                            new AvailableParameterFiltersRepository(provider,doc), new DocumentProvider(doc),
                            _viewProvider);
                    ElementsSelectorFromView selector = new ElementsSelectorFromView(_viewProvider);

                    var elements = selector.Provide(config.Settings.TotalMeasureDetails.MeasureElementsFromLinkedModels);
                    SystemMeasurementInfo gridAndLevelMeasures = bf.Create(config)
                        .Create(elements);
                    Measure(gridAndLevelMeasures);
                    // The temporary infos replace only the lists for the kinds that were missing.
                    if (includeAllGridsAndLevels)
                    {
                        gridMeasures = gridAndLevelMeasures.MeasureInfos.FindAll(info =>
                            info.Measurables.FirstOrDefault()?.Element?.Instance is Grid).ToList();
                    }
                    if (includeAllLevels)
                    {
                        levelMeasures = gridAndLevelMeasures.MeasureInfos.FindAll(info =>
                            info.Measurables.FirstOrDefault()?.Element?.Instance is Level).ToList();
                    }
                }
                catch
                { }
            }

            // Infos that include grids or levels receive the grid or level references lying within
            // their bounds through JoinTo. An info with no non-empty measurement receives nothing.
            systemMeasure.MeasureInfos.Where(info => info.IncludeToMeasureSettings?.HasIncludes() ?? false).ForEachExt(
                info =>
                {
                    var firstMeasurement = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                    if (firstMeasurement != null)
                    {
                        if (info.IncludeToMeasureSettings.IncludeGrids && gridMeasures.Any())
                        {
                            JoinTo(firstMeasurement, info, gridMeasures);
                        }
                        if (info.IncludeToMeasureSettings.IncludeLevels && levelMeasures.Any())
                        {
                            JoinTo(firstMeasurement, info, levelMeasures);
                        }
                    }
                });

            // Runs after JoinTo has added the grid and level references to the infos.
            var tabsJoiner = new JoinSameRuleDifferentTabsOnRespectiveSides(this, manager);
            tabsJoiner.Join(systemMeasure);
           
            MeasurementInfo verticalElementVerticalMeasurementInfo = null;
            MeasurementInfo horizontalElementHorizontalMeasurementInfo = null;
            MeasurementInfo horizontalElementVerticalMeasurementInfo = null;
            MeasurementInfo verticalElementHorizontalMeasurementInfo = null;
            MeasurementInfo sectionElementHorizontalMeasurementInfo = null;
            MeasurementInfo sectionElementVerticalMeasurementInfo = null;
            MeasurementInfo diagonalElementHorizontalMeasurementInfo = null;
            MeasurementInfo diagonalElementVerticalMeasurementInfo = null;

            // Scans the join infos in order. The first one with a non-empty measurement positioned
            // Vertical sets the flag, while a Horizontal one reached first ends the scan with
            // false. Section and Diagonal infos are passed over. Example: Section, Horizontal,
            // Vertical leaves the flag false.
            bool isBottomPartsAndGridsMeasuredTogether = false;
            foreach (var info in systemMeasure.MeasureInfos.Where(info => info.JoinMeasures))
            { 
                //si no lo mide, no me interesa el join.
                var measurement = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0); //el unico que le aplica join es el del listado.
                if (measurement != null)
                {
                    if (info.ElementPositionInView == ElementViewType.Vertical)
                    {
                        isBottomPartsAndGridsMeasuredTogether = true;
                        break;
                    }
                    if(info.ElementPositionInView ==  ElementViewType.Horizontal)
                    {
                        break;
                    }
                }
            }

            //Las grillas deben medirse aparte porque el join lo favorece.
            List<MeasurementInfo> gridOrLevelJoinedMeasurementInfo = new List<MeasurementInfo>();
            List<MeasurementInfo> partsJoinedMeasurementInfo = new List<MeasurementInfo>();

            // Routes each join info with a non-empty measurement by its measuring direction. The
            // first info to reach a joiner is kept as that joiner's info, and its dimension type
            // and sides later apply to the whole merged group. A measurement whose direction is
            // neither vertical nor horizontal enters no joiner here.
            systemMeasure.MeasureInfos.Where(info => info.JoinMeasures).ForEachExt(info =>
            {

                var measurement = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                if (measurement != null)
                {
                    if (info.OnlyMeasureTwoReferencesClosestToStartEnd)
                    {
                        // Trimming happens before the measurements are handed to any joiner.
                        info.Measurements.ForEach(x => x.RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd());
                    }

                    
                    if (IsVertical(measurement.OrderDirection))
                    {
                        // With cross-category joining on, every vertical measurement shares one
                        // joiner, whatever the element kind or position.
                        if (systemMeasure.JoinSameDirectionDimensionsAcrossCategories)
                        {
                            if (verticalElementVerticalMeasurementInfo == null)
                            {
                                verticalElementVerticalMeasurementInfo = info;
                            }


                            verticalElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                        else
                        {
                            // Parts and columns are set aside so they can attach to the groups
                            // formed by the other infos.
                            if (info.Measurables.FirstOrDefault()?.Element?.Instance is Part
                                || ElementGroupingByMeasureConfig.IsColumn(info.Measurables.FirstOrDefault()?.Element?.Instance))
                            {
                                partsJoinedMeasurementInfo.Add(info);
                            }
                            else
                            {
                                
                                // Grids and levels in a section are set aside as well, and return
                                // ends only this info's lambda call. Grids and levels in other
                                // positions fall through to the position routing.
                                if (info.Measurables.FirstOrDefault()?.Element?.Instance is Grid ||
                                    info.Measurables.FirstOrDefault()?.Element?.Instance is Level)
                                {
                                    if (info.ElementPositionInView == ElementViewType.Section)
                                    {
                                        gridOrLevelJoinedMeasurementInfo.Add(info);
                                        return;
                                    }
                                }
                                if (info.ElementPositionInView == ElementViewType.Vertical)
                                {
                                    if (verticalElementVerticalMeasurementInfo == null)
                                    {
                                        verticalElementVerticalMeasurementInfo = info;
                                    }


                                    verticalElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                                else if (info.ElementPositionInView == ElementViewType.Horizontal)
                                {
                                    if (horizontalElementVerticalMeasurementInfo == null)
                                    {
                                        horizontalElementVerticalMeasurementInfo = info;
                                    }
                                    horizontalElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                                else if (info.ElementPositionInView == ElementViewType.Section)
                                {
                                    if (sectionElementVerticalMeasurementInfo == null)
                                    {
                                        sectionElementVerticalMeasurementInfo = info;
                                    }
                                    sectionElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                                else if (info.ElementPositionInView == ElementViewType.Diagonal)
                                {
                                    if (diagonalElementVerticalMeasurementInfo == null)
                                    {
                                        diagonalElementVerticalMeasurementInfo = info;
                                    }
                                    diagonalElementVerticalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                            }
                            
                        }
                    }
                    else if (IsHorizontal(measurement.OrderDirection))
                    {
                        // Mirrors the vertical branch for the horizontal measuring direction.
                        if (systemMeasure.JoinSameDirectionDimensionsAcrossCategories)
                        {
                            if (horizontalElementHorizontalMeasurementInfo == null)
                            {
                                horizontalElementHorizontalMeasurementInfo = info;
                            }

                            horizontalElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                        else
                        {
                            //Parts
                            if (info.Measurables.FirstOrDefault()?.Element?.Instance is Part
                                || ElementGroupingByMeasureConfig.IsColumn(info.Measurables.FirstOrDefault()?.Element?.Instance))
                            {
                                partsJoinedMeasurementInfo.Add(info);
                            }
                            else
                            {
                                if (info.Measurables.FirstOrDefault()?.Element?.Instance is Grid ||
                                    info.Measurables.FirstOrDefault()?.Element?.Instance is Level)
                                {
                                    if (info.ElementPositionInView == ElementViewType.Section)
                                    {
                                        gridOrLevelJoinedMeasurementInfo.Add(info);
                                        return;
                                    }
                                }
                                if (info.ElementPositionInView == ElementViewType.Horizontal)
                                {
                                    if (horizontalElementHorizontalMeasurementInfo == null)
                                    {
                                        horizontalElementHorizontalMeasurementInfo = info;
                                    }
                                    horizontalElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                                else if (info.ElementPositionInView == ElementViewType.Vertical)
                                {
                                    if (verticalElementHorizontalMeasurementInfo == null)
                                    {
                                        verticalElementHorizontalMeasurementInfo = info;
                                    }
                                    verticalElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                                else if (info.ElementPositionInView == ElementViewType.Section)
                                {
                                    if (sectionElementHorizontalMeasurementInfo == null)
                                    {
                                        sectionElementHorizontalMeasurementInfo = info;
                                    }
                                    sectionElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                                else if (info.ElementPositionInView == ElementViewType.Diagonal)
                                {
                                    if (diagonalElementHorizontalMeasurementInfo == null)
                                    {
                                        diagonalElementHorizontalMeasurementInfo = info;
                                    }
                                    diagonalElementHorizontalMeasurementsJoiner.AddGroup(info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                                }
                            }
                            
                        }
                    }

                }
            });

            // Each part or column measurement joins every same-direction joiner that already has
            // groups. It joins the element-aligned joiner only when none of them has groups.
            // Example: a vertical measurement, with groups present in horizontalElementVertical
            // and sectionElementVertical, is added to both.
            foreach (var info in partsJoinedMeasurementInfo)
            {
                var measurement = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);

                if (measurement != null)
                {
                    if (IsVertical(measurement.OrderDirection))
                    {
                        if (horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (horizontalElementVerticalMeasurementInfo == null)
                            {
                                horizontalElementVerticalMeasurementInfo = info;
                            }

                            horizontalElementVerticalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (sectionElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (sectionElementVerticalMeasurementInfo == null)
                            {
                                sectionElementVerticalMeasurementInfo = info;
                            }

                            sectionElementVerticalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (verticalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (verticalElementVerticalMeasurementInfo == null)
                            {
                                verticalElementVerticalMeasurementInfo = info;
                            }

                            verticalElementVerticalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        // Checked after the additions above, so this is true only when no
                        // same-direction joiner had groups.
                        if (!horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any()
                            && !sectionElementVerticalMeasurementsJoiner.MeasurementsGroups.Any()
                            && !verticalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (verticalElementVerticalMeasurementInfo == null)
                            {
                                verticalElementVerticalMeasurementInfo = info;
                            }

                            verticalElementVerticalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                    }
                    else if (IsHorizontal(measurement.OrderDirection))
                    {
                        if (verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (verticalElementHorizontalMeasurementInfo == null)
                            {
                                verticalElementHorizontalMeasurementInfo = info;
                            }

                            verticalElementHorizontalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (sectionElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (sectionElementHorizontalMeasurementInfo == null)
                            {
                                sectionElementHorizontalMeasurementInfo = info;
                            }

                            sectionElementHorizontalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (horizontalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (horizontalElementHorizontalMeasurementInfo == null)
                            {
                                horizontalElementHorizontalMeasurementInfo = info;
                            }

                            horizontalElementHorizontalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (!verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any()
                            && !sectionElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any()
                            && !horizontalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (horizontalElementHorizontalMeasurementInfo == null)
                            {
                                horizontalElementHorizontalMeasurementInfo = info;
                            }

                            horizontalElementHorizontalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }
                    }
                }
            }

            // A section grid or level joins horizontalElementVertical if that joiner has groups.
            // It joins sectionElementVertical if that joiner has groups, or if
            // horizontalElementVertical has none. The horizontal branch follows the same rule with
            // the vertical-element joiner.
            foreach (var info in gridOrLevelJoinedMeasurementInfo)
            {
                var measurement = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);

                if (measurement != null)
                {
                    if (IsVertical(measurement.OrderDirection))
                    {
                        if (horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (horizontalElementVerticalMeasurementInfo == null)
                            {
                                horizontalElementVerticalMeasurementInfo = info;
                            }

                            horizontalElementVerticalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (info.ElementPositionInView == ElementViewType.Section)
                        {
                            if (sectionElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if (sectionElementVerticalMeasurementInfo == null)
                                {
                                    sectionElementVerticalMeasurementInfo = info;
                                }

                                sectionElementVerticalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                            else if (!horizontalElementVerticalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if (sectionElementVerticalMeasurementInfo == null)
                                {
                                    sectionElementVerticalMeasurementInfo = info;
                                }
                                sectionElementVerticalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                        }
                    }
                    else if (IsHorizontal(measurement.OrderDirection))
                    {
                        if (verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                        {
                            if (verticalElementHorizontalMeasurementInfo == null)
                            {
                                verticalElementHorizontalMeasurementInfo = info;
                            }

                            verticalElementHorizontalMeasurementsJoiner.AddGroup(
                                info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                        }

                        if (info.ElementPositionInView == ElementViewType.Section)
                        {
                            if (sectionElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if (sectionElementHorizontalMeasurementInfo == null)
                                {
                                    sectionElementHorizontalMeasurementInfo = info;
                                }

                                sectionElementHorizontalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }

                            else if (!verticalElementHorizontalMeasurementsJoiner.MeasurementsGroups.Any())
                            {
                                if (sectionElementHorizontalMeasurementInfo == null)
                                {
                                    sectionElementHorizontalMeasurementInfo = info;
                                }

                                sectionElementHorizontalMeasurementsJoiner.AddGroup(
                                    info.Measurements.Where(m => m.TotalSegements > 0).ToList());
                            }
                        }
                    }
                }
            }


            // The flag changes only the order in which joined groups reach the manager.
            // Vertical-element vertical groups lead when it is set, and horizontal-element
            // horizontal groups lead otherwise.
            if (isBottomPartsAndGridsMeasuredTogether)
            {
                AddJoinedMeasurements(manager, verticalElementVerticalMeasurementsJoiner, verticalElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, horizontalElementVerticalMeasurementsJoiner, horizontalElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, verticalElementHorizontalMeasurementsJoiner, verticalElementHorizontalMeasurementInfo);
                AddJoinedMeasurements(manager, horizontalElementHorizontalMeasurementsJoiner, horizontalElementHorizontalMeasurementInfo);
                AddJoinedMeasurements(manager, sectionElementVerticalMeasurementsJoiner, sectionElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, sectionElementHorizontalMeasurementsJoiner, sectionElementHorizontalMeasurementInfo);
                AddJoinedMeasurements(manager, diagonalElementVerticalMeasurementsJoiner, diagonalElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, diagonalElementHorizontalMeasurementsJoiner, diagonalElementHorizontalMeasurementInfo);
            }
            else
            {

                AddJoinedMeasurements(manager, horizontalElementHorizontalMeasurementsJoiner, horizontalElementHorizontalMeasurementInfo);
                AddJoinedMeasurements(manager, verticalElementHorizontalMeasurementsJoiner, verticalElementHorizontalMeasurementInfo);

                AddJoinedMeasurements(manager, horizontalElementVerticalMeasurementsJoiner, horizontalElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, verticalElementVerticalMeasurementsJoiner, verticalElementVerticalMeasurementInfo);

                AddJoinedMeasurements(manager, sectionElementVerticalMeasurementsJoiner, sectionElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, sectionElementHorizontalMeasurementsJoiner, sectionElementHorizontalMeasurementInfo);
                AddJoinedMeasurements(manager, diagonalElementVerticalMeasurementsJoiner, diagonalElementVerticalMeasurementInfo);
                AddJoinedMeasurements(manager, diagonalElementHorizontalMeasurementsJoiner, diagonalElementHorizontalMeasurementInfo);
            }


            Func<MeasurementInfo, bool> includeToJoined = info => info.JoinMeasures;

            // Non-joined infos are handled one by one. Diagonal ones are first attached to their
            // host. Measurements already in the manager are then filtered out, and the rest are
            // optionally trimmed, added and moved to their info's sides.
            systemMeasure.MeasureInfos.Where(info => !includeToJoined(info)).ForEachExt(info =>
            {
                var measurement = info.Measurements.FirstOrDefault();
                if (measurement != null)
                {
                    // A null order direction fails both IsVertical and IsHorizontal, so it is
                    // treated as diagonal here.
                    if (IsDiagonal(measurement.OrderDirection))
                    {
                        diagonalJoiner.JoinToHost(info);
                    }
                }

                // Uniqueness is judged before trimming, on the untrimmed measurements.
                var uniqueMeasurements = manager.FilterUniqueMeasurements(info.Measurements);
                uniqueMeasurements = RemoveReferencesFromMeasurementsIfNeeded(uniqueMeasurements, info);
                manager.AddRange(uniqueMeasurements);

                manager.MoveToSides(uniqueMeasurements, info.DimensionType, info.HorizontalSide, info.VerticalSide);
            });
            // Diagonals are offset by the horizontal dimension type's snap distance once all
            // measurements are in.
            manager.OffsetDiagonal(systemMeasure.HorizontalDimensionType.GetSnapDistance());

            // Joining to totals comes last so that every added measurement takes part.
            manager.JoinAllToTotals();
        }

        /// <summary>
        /// Copies grid or level references into an info's measurements. Only source measurements
        /// with the same measuring direction as the given one are used. Of their points, only those
        /// lying between the info's two bounding planes along that direction are added. Example:
        /// bounds at 0 and 10 with grid points at 5 and 15 add only the point at 5.
        /// </summary>
        private void JoinTo(Measurement measurement, MeasurementInfo info, List<MeasurementInfo> gridMeasures)
        {
            if (IsVertical(measurement.OrderDirection))
            {
             List<Measurement> measurementsOfJoin = gridMeasures?.Where(m => IsVertical(m.Measurements.FirstOrDefault(me => me.TotalSegements > 0
            )?.OrderDirection))?.SelectMany(x => x.Measurements).Where(x => x.TotalSegements > 0)?.ToList();//dentro de esa funcion, sacamos el first de los measurements cuyo segmento >0'

                if (measurementsOfJoin != null && measurementsOfJoin.Any())
                {
                    TwoBoundingPlanes bounds = info.GetBounds(measurement.OrderDirection);

                    // Every non-empty measurement of the info receives the same points, not only
                    // the one passed in.
                    foreach (var anotherMeasurement in info.Measurements.Where(m => m.TotalSegements > 0))
                    {
                        foreach (var joinMeasurement in measurementsOfJoin)
                        {
                            foreach (var mes in joinMeasurement.MeasureSegments)
                            {
                                if (bounds.IsPointBetweenBounds(mes.Key, true))
                                {
                                    anotherMeasurement.Add(mes.Key, mes.Value);
                                }
                            }
                        }
                    }
                }
            }
            else if (IsHorizontal(measurement.OrderDirection))
            {
                List<Measurement> measurementsOfJoin = gridMeasures?.Where(m => IsHorizontal(m.Measurements.FirstOrDefault(me => me.TotalSegements > 0)?.OrderDirection))?.SelectMany(x => x.Measurements).Where(x => x.TotalSegements > 0)?.ToList();

                if (measurementsOfJoin != null && measurementsOfJoin.Any())
                {
                    TwoBoundingPlanes bounds = info.GetBounds(measurement.OrderDirection);

                    foreach (var anotherMeasurement in info.Measurements.Where(m => m.TotalSegements > 0))
                    {
                        foreach (var joinMeasurement in measurementsOfJoin)
                        {
                            foreach (var mes in joinMeasurement.MeasureSegments)
                            {
                                if (bounds.IsPointBetweenBounds(mes.Key, true))
                                {
                                    anotherMeasurement.Add(mes.Key, mes.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Coge la info de medicion y retorna una lista donde todos las medidas son diferentes excepto cuando <see cref="MeasurementInfo.OnlyMeasureTwoReferencesClosestToStartEnd"/> es true que remueve las
        /// segmentaciones que no sea la unica en un eje en relacion con el measureline.
        /// </summary>
        private List<Measurement> RemoveReferencesFromMeasurementsIfNeeded(IEnumerable<Measurement> uniqueMeasurements, MeasurementInfo info)
        {
            // Materializes the sequence, so trimming acts on the same Measurement objects that the
            // caller adds and moves.
            var list = uniqueMeasurements.ToList();

            if (info.OnlyMeasureTwoReferencesClosestToStartEnd)
            {
                list.ForEach(x => x.RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd());
            }

            return list;
        }

        /// <summary>
        /// Builds up to three totals from the manager. Horizontal and vertical totals are built
        /// when enabled and available, and both are moved to their sides with the horizontal
        /// dimension type. A diagonal is then built from the first and last references of all total
        /// measurables; it is created after the side move and is not moved.
        /// </summary>
        private List<Measurement> GetTotalMeasurements(MeasurementManager measurementManager, SystemMeasurementInfo systemMeasure)
        {
            var measures = new List<Measurement>();
            if (systemMeasure.AddHorizontalTotal)
            {
                var horizontal = measurementManager.GetHorizontalTotal();
                if (horizontal != null)
                {
                    // A total that exists also gets notes, since CreateTextNotes copies the flag
                    // that let this branch run.
                    horizontal.IsTotalMeasurement = true;
                    horizontal.CreateTextNotes = systemMeasure.AddHorizontalTotal;
                    horizontal.DimensionType = systemMeasure.HorizontalDimensionType;
                    horizontal.TextNoteText = systemMeasure.HorizontalTextNoteText;
                    horizontal.MainTextNoteSettings = systemMeasure.MainTextNoteSettings;
                    horizontal.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(
                        systemMeasure.HorizontalTotalDirection,
                        systemMeasure.VerticalTotalDirection,
                        horizontal.TextNoteText,
                        horizontal.MainTextNoteSettings,true, false, false, null, "");
                    measures.Add(horizontal);
                }
            }
            if (systemMeasure.AddVerticalTotal)
            {
                var vertical = measurementManager.GetVerticalTotal();
                if (vertical != null)
                {
                    vertical.IsTotalMeasurement = true;
                    vertical.CreateTextNotes = systemMeasure.AddVerticalTotal;
                    vertical.DimensionType = systemMeasure.VerticalDimensionType;
                    vertical.TextNoteText = systemMeasure.VerticalTextNoteText;
                    vertical.MainTextNoteSettings = systemMeasure.MainTextNoteSettings;
                    vertical.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(
                        systemMeasure.HorizontalTotalDirection,
                        systemMeasure.VerticalTotalDirection,
                        vertical.TextNoteText,
                        vertical.MainTextNoteSettings, true, false, false, null, "");
                    measures.Add(vertical);
                }
            }

            // The horizontal and vertical totals share the horizontal dimension type for this
            // move.
            measurementManager.MoveToSides(measures, systemMeasure.HorizontalDimensionType,systemMeasure.VerticalTotalDirection,
                systemMeasure.HorizontalTotalDirection);
            if (systemMeasure.AddDiagonalTotal)
            {
                // Any exception drops the diagonal while keeping the horizontal and vertical
                // totals.
                try
                {
                    // Every reference of every total measurable feeds the diagonal. Its direction
                    // comes from GetVectorBetweenVectors applied to the manager's horizontal and
                    // vertical directions.
                    var refs = systemMeasure.TotalMeasurables.SelectMany(x => x.GetAllReferences().ToList()).ToList();
                    var direction = VectorUtils.GetVectorBetweenVectors(measurementManager._horizontalDirection,
                        measurementManager._verticalDirection);

                    Measurement diagonalMeasurement = new Measurement(direction,
                        direction.CrossProduct(measurementManager._upDirection).Normalize());
                    refs.ForEachExt(x => diagonalMeasurement.Add(x.Key, x.Value));

                    // Only the first and last references of the collected measurement are kept,
                    // giving a single segment between them.
                    Measurement measure = new Measurement(diagonalMeasurement.OrderDirection,
                        diagonalMeasurement.Direction);
                    measure.Add(diagonalMeasurement.FirstMeasure, diagonalMeasurement[diagonalMeasurement.FirstMeasure]);
                    measure.Add(diagonalMeasurement.LastMeasure, diagonalMeasurement[diagonalMeasurement.LastMeasure]);

                    // The last point is projected onto the plane through the first point whose
                    // normal is the manager's up direction. The measure line therefore runs within
                    // that plane.
                    diagonalMeasurement.LastMeasureNonProjected = ProjectionUtils.PointProjectionOnPlane(
                        PlaneUtils.NewPlane(measurementManager._upDirection,
                            diagonalMeasurement.FirstMeasureNonProjected),
                        diagonalMeasurement.LastMeasureNonProjected);

                    measure.MeasureLine = LineUtils.NewLineUnbound(diagonalMeasurement.FirstMeasureNonProjected,
                        VectorUtils.GetVector(diagonalMeasurement.FirstMeasureNonProjected,
                            diagonalMeasurement.LastMeasureNonProjected));

                    // The "DiagonalTotal" tag identifies this measurement. It reuses the vertical
                    // note text and is placed at TopRight.
                    measure.Tag = "DiagonalTotal";
                    measure.DimensionType = systemMeasure.DiagonalDimensionType;
                    measure.TextNoteText = systemMeasure.VerticalTextNoteText;
                    measure.CreateTextNotes = systemMeasure.AddDiagonalTotal;
                    measure.MainTextNoteSettings = systemMeasure.MainTextNoteSettings;
                    measure.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(
                        systemMeasure.HorizontalTotalDirection, systemMeasure.VerticalTotalDirection,
                        measure.TextNoteText, measure.MainTextNoteSettings, true, false, true, diagonalMeasurement.SplitSettings, "");
                    measure.SimplifiedDimensionPositionOnSide = PositionType.TopRight;
                    measures.Add(measure);
                }
                catch
                { }
            }

            return measures;
        }

        #endregion

        #region Init

        /// <summary>
        /// Also true for a null direction, since both checks return false for null.
        /// </summary>
        private bool IsDiagonal(XYZ direction)
        {
            return !IsVertical(direction) && !IsHorizontal(direction);
        }

        /// <summary>
        /// Compares against the measurer's up direction, not the view's, using the parallel-vector
        /// comparer.
        /// </summary>
        public bool IsVertical(XYZ direction)
        {
            return direction != null && _parallelVectorEqualityComparer.Equals(direction, _measurer.UpDirection);
        }

        public bool IsHorizontal(XYZ direction)
        {
            return direction != null && _parallelVectorEqualityComparer.Equals(direction, _measurer.RightDirection);
        }

        private IDictionary<XYZ, MeasurementSorter> GetSorterMapper(View view, ElementMeasureRule settings, int dimDirection = 1)
        {
            var baseOffset = dimDirection * Offset;
            var offset = dimDirection * settings.BaseOffset;
            return new Dictionary<XYZ, MeasurementSorter>(_parallelVectorEqualityComparer)
            {
                {
                    view.RightDirection,
                    new MeasurementSorter(offset, baseOffset, view.Scale)
                },
                {
                    view.UpDirection,
                    new MeasurementSorter(offset, baseOffset, view.Scale)
                }
            };
        }

        /// <summary>
        /// Joined measurements are grouped by dimension type id, with -1 when there is no type.
        /// Each group is added and moved to its sides together, using the recorded info's type and
        /// sides. Example: three measurements of one type plus one untyped measurement give two
        /// groups.
        /// </summary>
        private void AddJoinedMeasurements(MeasurementManager manager, MeasurementsJoiner measurementsJoiner, MeasurementInfo measurementInfo)
        {
            foreach (var joinedByHost in measurementsJoiner.GetJoined().GroupBy(x=>x.DimensionType?.Id?.IntOrLong()?? -1))
            {
                manager.AddRange(joinedByHost);
                manager.MoveToSides(joinedByHost, measurementInfo.DimensionType, measurementInfo.HorizontalSide,
                    measurementInfo.VerticalSide);
            }
        }

        /// <summary>
        /// Sets both offsets to 1 and builds the parallel comparer on top of the point comparer.
        /// IsVertical and IsHorizontal depend on that comparer, so this must run before any
        /// measuring.
        /// </summary>
        private void Initialize()
        {
            BaseOffset = 1;
            Offset = 1;
            _pointEqualityComparer = new PointEqualityComparer();
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer(_pointEqualityComparer);
            _elementMeasuresToIncludeMap =
                new Dictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>>()
                {
                    {
                        IncludeElementsForMeasure.All, new EmptyFilter<ElementWithFaceMeasure>()
                    },
                    {
                        IncludeElementsForMeasure.Intersecting,
                        new ElementsIntersectingViewFilter(_viewProvider)
                    },
                    {
                        IncludeElementsForMeasure.NotIntersecting,
                        new InverseFilter<ElementWithFaceMeasure>(
                            new ElementsIntersectingViewFilter(_viewProvider))
                    }
                };
        }

        #endregion

    }
}
