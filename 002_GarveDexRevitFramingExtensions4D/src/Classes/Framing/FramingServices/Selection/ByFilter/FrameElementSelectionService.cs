/*
 * Lets the user pick framed hosts, edit filter rules over wall and floor parameters in a modal
 * window, and selects the matching frame beams and parts. The service builds its parameter filters
 * once in the constructor, and the dialog's view model reads them from AvailableParameterFilters.
 * That view model writes SelectionFilter back when OK is pressed. Control returns here after
 * ShowDialog, and the filter is then applied to beams and parts gathered from the hosts chosen
 * before the dialog opened.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.BimCore.Filtering;
using GarveDex.BimCore.Services.ElementFilterProviders;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class FrameElementSelectionService
    {
        private readonly DocumentContainer _documentContainer;
        private readonly UIDocument _uiDocument;
        /// <summary>
        /// Categories whose parameters are offered as filter criteria; adding one here widens the
        /// rule choices shown in the dialog.
        /// </summary>
        private readonly List<BuiltInCategory> _selectionCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors
        };

        public List<IFilterBy<Element, Parameter, object>> AvailableParameterFilters { get; }
        public IFilter<Element> SelectionFilter { get; set; }

        public FrameElementSelectionService(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
            _documentContainer = new DocumentContainer(uiDocument.Application);
            AvailableParameterFilters = CollectAvailableFilters();
        }

        public void SelectElementsByDefiningFilterRules()
        {
            // Hosts are gathered before the dialog opens, so the user's pick happens first and the
            // filter is applied to that fixed set.
            List<WallAndFrames> hostsWithFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_uiDocument.Document, _uiDocument);

            SelectionFilterRulesViewModel viewModel = new SelectionFilterRulesViewModel(this);
            FilterWindow window = new FilterWindow
            {
                DataContext = viewModel
            };

            bool? isOkClicked = window.ShowDialog();
            // ShowDialog returns true only after the OK command has set DialogResult, which is
            // also where SelectionFilter is assigned, so it is set when execution continues.
            if (isOkClicked != true)
                return;

            List<ElementId> beamIdsFiltered = GetAllBeamsFromHosts(hostsWithFrames)
                .Where(SelectionFilter.Belongs)
                .Select(beam => beam.Id)
                .ToList();

            List<ElementId> partIdsFiltered = hostsWithFrames
                .SelectMany(host => host.FrameHost.DirectFrameHost.GetAllParts())
                .ToList()
                .Where(SelectionFilter.Belongs)
                .Select(part => part.Id)
                .ToList();

            // Beams and parts are filtered separately and then merged; Distinct drops any id
            // reached through both paths.
            List<ElementId> allSelectedIds = beamIdsFiltered.Concat(partIdsFiltered).Distinct().ToList();
            SelectionUtils.SelectElements(_uiDocument, allSelectedIds);
        }

        private List<IFilterBy<Element, Parameter, object>> CollectAvailableFilters()
        {
            // The empty filter passed here is the provider's base filter, and the result depends
            // only on _selectionCategories.
            CategoryNotTypeElementsFilterProvider filterProvider = new CategoryNotTypeElementsFilterProvider();
            AvailableFiltersByParamInfoFromCategoriesProvider availableFiltersProvider =
                new AvailableFiltersByParamInfoFromCategoriesProvider(_documentContainer,filterProvider, new EmptyFilter<Element>());

            return availableFiltersProvider.Provide(_selectionCategories);
        }
        /// <summary>
        /// Walks each host's layer-to-frames map and collects the beam instances of every frame.
        /// Hosts without a map, null frames and frames with no beams are skipped rather than
        /// failing.
        /// </summary>
        private List<FamilyInstance> GetAllBeamsFromHosts(List<WallAndFrames> hostsWithFrames)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            foreach (WallAndFrames host in hostsWithFrames)
            {
                Dictionary<Frame.Layers.FrameLayerType, List<DataClasses.TotalFrame>> layerTypeToFramesBinding =
                    UpdateAssembly.GetLayerTypeToFramesBinding(host);
                if (layerTypeToFramesBinding == null)
                    continue;

                foreach (Frame.Layers.FrameLayerType layerType in layerTypeToFramesBinding.Keys)
                {
                    foreach (DataClasses.TotalFrame frame in layerTypeToFramesBinding[layerType])
                    {
                        List<FamilyInstance> framingInstances = frame?.GetAllFrameBeams(_uiDocument.Document);
                        if (framingInstances != null && framingInstances.Count > 0)
                            beams.AddRange(framingInstances);
                    }
                }
            }

            return beams;
        }
    }
}
