/*
 * Rebuilds the smart dimensions of one view. CreateDimensions first checks that the view can take
 * dimensions and finds the measure configuration: GetConfiguration matches by GUID and falls back
 * to name. It then clears the dimension groups, text notes and tags already stored for the view
 * and collects the view's elements that have a category. Dimension measures those elements and
 * saves the new dimensions, then saves the text notes and tags under the group id the dimension
 * save returns. Configurations come from the constructor's list, or from SmartAssembliesCache when
 * that list is null.
 */
using Autodesk.Revit.UI;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    public class SmartAssemblySmartDimensionsManager<T> where T : View
    {
        private readonly UIDocument _uiDoc;
        private readonly SmartDimensionsConfiguration _smartDimensionsConfiguration;
        private readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
        /// <summary>
        /// Candidate configurations that GetConfiguration searches; read on every CreateDimensions
        /// call.
        /// </summary>
        private List<MeasureConfiguration> _allMeasureRuleConfigs;
        /// <summary>
        /// Fixed at true, so a text-note repository is always built and text notes are saved; if it
        /// were false, textNotesRepository would reach Dimension as null, and Dimension only uses
        /// it under this same flag.
        /// </summary>
        private readonly bool _createSmartDimensionTextNotes = true;

        public SmartAssemblySmartDimensionsManager(UIDocument uiDoc, SmartDimensionsConfiguration smartDimensionsConfiguration, ISmartDimensionsAvailableParameterFilters documentParameterProvider, List<MeasureConfiguration> allMeasureRuleConfigs)
        {
            _smartDimensionsConfiguration = smartDimensionsConfiguration;
            _uiDoc = uiDoc;
            _documentParameterProvider = documentParameterProvider;
            // A null list means the full cached configuration set is loaded once here, not on each
            // CreateDimensions call.
            _allMeasureRuleConfigs = allMeasureRuleConfigs ?? SmartAssembliesCache.GetAllDimensioningConfigsFullV2();
        }

        /// <summary>
        /// Returns each created Dimension paired with its DimensionMeasure; both out values are set
        /// before any check, so callers get an empty tag list and a null persister when nothing is
        /// dimensioned.
        /// </summary>
        public IEnumerable<System.Tuple<Dimension, DimensionMeasure>> CreateDimensions(T view, out IList<DimensionAndTag> tags, out DimensionPersister persister)
        {
            persister = null;
            tags = new List<DimensionAndTag>();

            // Null views, schedules, sheets and 3D views skip everything below, including the
            // deletes, and yield an empty sequence.
            if (IsViewDimensionable(view))
            {
                var configuration = GetConfiguration(_allMeasureRuleConfigs);

                if (configuration != null)
                {
                    try
                    {
                        // Each repository is bound to this view through its own named schema, with
                        // dg.ID as the group key.
                        var dimensionRepository = new DimensionGroupEntityRepository(
                            new QuickProvider<Element>(view),
                            new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), dg => dg.ID);

                        // Earlier dimension groups and text notes are cleared before measuring, so
                        // the saved result of this call replaces rather than joins them.
                        DeleteDimensions(view, dimensionRepository);

                        TextNotesGroupEntityRepository textNotesRepository = null;
                        if (_createSmartDimensionTextNotes)
                        {
                            textNotesRepository =
                                new TextNotesGroupEntityRepository(new QuickProvider<Element>(view),
                                    new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")), dg => dg.ID);
                            DeleteTextNotes(view, textNotesRepository);
                        }
                        var tagRepository = new TagEntityRepository(
                            new QuickProvider<Element>(view),
                            new TagsSchemaProvider(new SchemaFactory("TagRepository")), dg => dg.ID);

                        FramingAssemblyDimensionManager<View>.DeleteTags(tagRepository);

                        // Only non-type elements visible in this view are gathered, and the
                        // null-category filter drops elements with no category before measuring.
                        var elementsToDimension = new FilteredElementCollector(view.Document, view.Id)
                            .WhereElementIsNotElementType().Where(e => e.Category != null).ToList();

                        // Runs before Dimension so the measurer and persisters read settings
                        // already in the new layout.
                        configuration.MigrateCreateTextNotesTagsFromOldToNew();

                        return Dimension(view, configuration, dimensionRepository, textNotesRepository, tagRepository,
                            elementsToDimension, _documentParameterProvider, out tags, out persister);
                    }
                    catch { throw; }
                }
            }

            return System.Linq.Enumerable.Empty<System.Tuple<Dimension, DimensionMeasure>>();
        }

        private bool IsViewDimensionable(View view)
        {
            return view != null && view.ViewType != ViewType.Schedule &&
                   view.ViewType != ViewType.DrawingSheet &&
                   (view.ViewType != ViewType.ThreeD);
        }

        /// <summary>
        /// Builds the measurer for the view and an info factory and a manager factory from the
        /// configuration, measures every element, then persists the dimensions and any text notes
        /// and tags; the out values are filled by the measuring call.
        /// </summary>
        private IEnumerable<System.Tuple<Dimension, DimensionMeasure>> Dimension(T view,
                    MeasureConfiguration configuration,
                    DimensionGroupEntityRepository dimensionRepository,
                TextNotesGroupEntityRepository textNotesRepository,
                    TagEntityRepository tagRepository,
                    List<Element> elementsToDimension, 
                    ISmartDimensionsAvailableParameterFilters parametersProvider, 
            out IList<DimensionAndTag> tags,
            out DimensionPersister persister)
        {
            tags = new List<DimensionAndTag>();
            persister = null;
            List<Element> textNotes = null;
            try
            {
                var measurer = new ElementMeasurerGeneric(_uiDoc, new QuickProvider<View>(view));
                var infoFactory = new SystemMeasurementInfoFactoryByConfiguration(configuration, new QuickProvider<Document>(_uiDoc.Document), measurer.ViewProvider, parametersProvider);
                var managerFactory = new MeasurementManagerFactoryByConfig(measurer.ViewProvider);
                persister = new DimensionPersister(configuration, dimensionRepository);

                // Each element is wrapped as an ElementOrLinkedElement of the view's own document,
                // and the measurer fills textNotes and tags as side outputs alongside the returned
                // pairs.
                var measuredElements = measurer.MeasureElementsInner(elementsToDimension.Select(x => new ElementOrLinkedElement(x, view.Document)),
                    infoFactory,
                    managerFactory.Create(configuration.Settings),
                    parametersProvider,
                    out textNotes,
                    out tags,
                    _createSmartDimensionTextNotes,
                    true,
                    true,
                    null,
                    configuration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);

                // The group id returned here links the text notes and tags saved below to the same
                // dimension group.
                var groupId = persister.SaveDimensions(measuredElements.Select(x => x.Item1));

                if (_createSmartDimensionTextNotes)
                {
                    var treadTextPersister = new TextNotesPersister(configuration, textNotesRepository);
                    treadTextPersister.Save(textNotes, groupId);
                }

                // The tag persister is only created when measuring produced at least one tag.
                if (tags.Any())
                {
                    var tagsPersister = new TagsPersister(configuration, tagRepository);
                    tagsPersister.Save(tags, groupId);
                }

                return measuredElements;
            }
            catch
            {
                throw;
            }

            return System.Linq.Enumerable.Empty<System.Tuple<Dimension, DimensionMeasure>>();
        }

        /// <summary>
        /// Deletes every group the repository returns; an exception stops the loop and is
        /// swallowed, so the remaining groups stay and CreateDimensions goes on.
        /// </summary>
        private static void DeleteDimensions(T view, DimensionGroupEntityRepository dimensionRepo)
        {
            try
            {
                foreach (var dimensionGroup in dimensionRepo.Get())
                {
                    dimensionRepo.Delete(dimensionGroup.ID);
                }
            }
            catch { }
        }

        /// <summary>
        /// Same pattern for stored text-note groups: any exception ends the deletion silently.
        /// </summary>
        private static void DeleteTextNotes(T view, TextNotesGroupEntityRepository dimensionRepo)
        {
            try
            {
                foreach (var dimensionGroup in dimensionRepo.Get())
                {
                    dimensionRepo.Delete(dimensionGroup.ID);
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks up by GUID first, comparing ID.ToString() with the stored string, then by exact
        /// name; returns null if neither matches. For example, a stored GUID with no matching ID
        /// but a name equal to an existing configuration's name still resolves to that
        /// configuration.
        /// </summary>
        private MeasureConfiguration GetConfiguration(List<MeasureConfiguration> allConfigs)
        {
            var measureConfiguration = allConfigs.Find(x => x.ID.ToString() == _smartDimensionsConfiguration.Configuration.GUID);
            if (measureConfiguration == null)
            {
                measureConfiguration =
                    allConfigs.Find(x => x.Name == _smartDimensionsConfiguration.Configuration.ConfigurationName);
            }

            return measureConfiguration;
        }
    }
}
