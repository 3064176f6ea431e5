using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using ElementCategoryFilter = GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Insertion.Inserters;
using GarveDex.Revit.InsertExtensions.Model;
using GarveDex.Revit.InsertExtensions.Model.Base;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// The details of frames by their details configuration (<see cref="TotalFrame.FrameDetailsId"/>): each tab that
    /// inserts details puts one detail of its type at the middle of each plate (details and holes on plates) or stud
    /// (details on studs; the additional details on both) on its face above, through 021's detail inserters; the
    /// frame records them in its managers. Details placed outside the tool are recorded among its additional details.
    /// </summary>
    public class FrameDetailsService
    {
        private static readonly StudType[] PlateTypes = { StudType.TopStud, StudType.BottomStud, StudType.TopCover, StudType.BottomPad };

        private static readonly StudType[] StudTypes = { StudType.VerticalStud, StudType.WallEndLEnd, StudType.WallEndFEnd };

        private readonly UIDocument _uiDoc;

        public FrameDetailsService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        private Document Doc => _uiDoc.Document;

        /// <summary>
        /// The frames of the selected (else picked) framed hosts or frame elements get the details of the details
        /// configuration chosen, in place of those they had; <paramref name="singleFrame"/> takes one pick.
        /// </summary>
        public Result PromptToAddDetails(string caption, bool singleFrame)
        {
            var hosts = PickFrames(caption, !singleFrame);
            var configuration = hosts.Count == 0 ? null : ChooseConfiguration(caption);
            if (configuration == null)
                return Result.Cancelled;
            foreach (var frame in hosts.SelectMany(x => x.Frames))
            {
                frame.FrameDetailsId = configuration.GUID;
                PlaceDetails(frame, configuration);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// The picked frames' details are placed again by their details configuration as it stands now; a frame
        /// whose configuration is not found keeps its details.
        /// </summary>
        public Result PromptToUpdateDetails(string caption)
        {
            var repository = new FrameDetailsConfigurationRepository();
            var updated = false;
            foreach (var frame in PickFrames(caption, true).SelectMany(x => x.Frames))
            {
                var configuration = repository.GetConfiguration(frame.FrameDetailsId);
                if (configuration == null)
                    continue;
                PlaceDetails(frame, configuration);
                updated = true;
            }
            return updated ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>All details of the picked frames are deleted, with their records and the frames' configuration.</summary>
        public Result PromptToDeleteFrameDetails(string caption)
        {
            var frames = PickFrames(caption, true).SelectMany(x => x.Frames).ToList();
            foreach (var frame in frames)
            {
                DeleteDetails(frame.AdditionalElementsManager);
                frame.AdditionalElementsManager = new AdditionalDetailsManager();
                DeleteConfigurationDetails(frame);
                frame.FrameDetailsId = string.Empty;
                frame.PersistOn(frame.FramingHost, frame.LayerInfo.MainLayer);
            }
            return frames.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Details that a frame records, picked one by one until Esc, are deleted and taken off the frame's records.
        /// </summary>
        public Result PromptToDeleteDetails(string caption)
        {
            var frames = AllFrames(Doc);
            var filter = new ElementCategoryFilter(new BuiltInCategory[0], true, e => e is FamilyInstance && FrameRecording(frames, e.UniqueId) != null);
            var deleted = false;
            Element detail;
            while ((detail = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter, caption, true)) != null)
            {
                var frame = FrameRecording(frames, detail.UniqueId);
                foreach (var manager in Managers(frame))
                    manager.AdditionalDetails.Remove(detail.UniqueId);
                Doc.Delete(detail.Id);
                frame.PersistOn(frame.FramingHost, frame.LayerInfo.MainLayer);
                deleted = true;
            }
            return deleted ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Details placed outside the tool (selected, else picked until Esc), then a frame element: the details are
        /// recorded among the additional details of its frame.
        /// </summary>
        public Result PromptToAddExternalDetails(string caption)
        {
            var frames = AllFrames(Doc);
            var filter = new ElementCategoryFilter(new BuiltInCategory[0], true, e => e is FamilyInstance { Location: LocationPoint }
                && StudInfo.GetStudInfoFromElement(e) == null && FrameRecording(frames, e.UniqueId) == null);
            var details = SelectionUtils.GetElementsFromSelection(_uiDoc, filter);
            if (details.Count == 0)
            {
                Element detail;
                while ((detail = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter, caption, true)) != null)
                    if (details.All(x => x.Id != detail.Id))
                        details.Add(detail);
            }
            var wallAndFrames = details.Count == 0 ? null : WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, false, false);
            if (wallAndFrames == null)
                return Result.Cancelled;
            var frame = wallAndFrames.Frames[0];
            frame.InitAdditionalManagerIfEmpty();
            frame.AdditionalElementsManager.AdditionalDetails.AddRange(details.Select(x => x.UniqueId));
            frame.PersistOn(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer);
            return Result.Succeeded;
        }

        private List<WallAndFrames> PickFrames(string caption, bool allowMultiple) =>
            FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(Doc, _uiDoc, caption, useFrameHostOnlyIfAvailable: false, allowMultiple: allowMultiple);

        /// <summary>
        /// The details configuration to place: the only one, else the one the user picks in a task dialog (one
        /// choice a configuration, the first four); null where there is none or the dialog is cancelled.
        /// </summary>
        private static FrameDetailsConfiguration ChooseConfiguration(string caption)
        {
            var configurations = new FrameDetailsConfigurationRepository().GetConfigurations().Take(4).ToList();
            if (configurations.Count < 2)
                return configurations.FirstOrDefault();
            var dialog = new TaskDialog(caption) { CommonButtons = TaskDialogCommonButtons.Cancel };
            for (var i = 0; i < configurations.Count; i++)
                dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1 + i, configurations[i].ConfigurationName);
            var index = dialog.Show() - TaskDialogResult.CommandLink1;
            return index >= 0 && index < configurations.Count ? configurations[index] : null;
        }

        /// <summary>Deletes the frame's details of its configuration and places those of the configuration given.</summary>
        private void PlaceDetails(TotalFrame frame, FrameDetailsConfiguration configuration)
        {
            DeleteConfigurationDetails(frame);
            var beams = frame.GetAllFrameBeams(Doc);
            var plates = beams.Where(x => IsOfType(frame, x, PlateTypes)).ToList();
            var studs = beams.Where(x => IsOfType(frame, x, StudTypes)).ToList();
            frame.DetailsOnHorizontalManager = new AdditionalDetailsManager { AdditionalDetails = Place(configuration.DetailsOnPlates, plates) };
            frame.VerticalHoleManager = new AdditionalDetailsManager { AdditionalDetails = Place(configuration.HolesOnPlates, plates) };
            frame.DetailsOnStudsJoistsManager = new AdditionalDetailsManager { AdditionalDetails = Place(configuration.DetailsOnStud, studs) };
            frame.AdditionalDetailsManager = new AdditionalDetailsManager(configuration.AdditionalDetails)
                { AdditionalDetails = Place(configuration.AdditionalDetails, plates.Concat(studs).ToList()) };
            frame.PersistOn(frame.FramingHost, frame.LayerInfo.MainLayer);
        }

        private static bool IsOfType(TotalFrame frame, Element beam, StudType[] types)
        {
            frame.FindAnySegmentByBeamUid(beam.UniqueId, out var studType);
            return types.Contains(studType);
        }

        /// <summary>The unique ids of the details of the tab (and the tabs added after it) placed on the beams.</summary>
        private List<string> Place(VerticalHolesElementInfo tab, List<FamilyInstance> beams)
        {
            var placed = new List<string>();
            foreach (var info in new[] { tab }.Concat(tab?.AdditionalTabs ?? new List<VerticalHolesElementInfo>()).Where(x => x?.InsertDetails == true))
            {
                var symbol = info.GetDefaultSymbol(Doc, 0);
                if (symbol == null)
                    continue;
                var rule = new SDRule
                {
                    PlacementType = DetailPlacementType.SidePoint,
                    XAxis = new XAxisSettings
                    {
                        Location = Location.AboveFace, LayoutDirection = LayoutDirection.CenterAtCenterOfLine,
                        LayoutRule = LayoutRule.ByTotalNumber_and_maxDist, FixedNumberInteger = 1
                    },
                    DetailSettings = { FamilySymbolId = symbol.Id }
                };
                foreach (var beam in beams)
                {
                    var host = ElementHost.GetObjectHost(beam, true);
                    placed.AddRange(DetailInserterFactory.Create(host, new DetailsLayouter(host, rule, Doc, null, null), rule)
                        .InsertDetails(rule).Where(x => x.Detail != null).Select(x => x.Detail.UniqueId));
                }
            }
            return placed;
        }

        private void DeleteConfigurationDetails(TotalFrame frame)
        {
            foreach (var manager in new[] { frame.DetailsOnHorizontalManager, frame.VerticalHoleManager, frame.DetailsOnStudsJoistsManager, frame.AdditionalDetailsManager })
                DeleteDetails(manager);
            frame.DetailsOnHorizontalManager = new AdditionalDetailsManager();
            frame.VerticalHoleManager = new AdditionalDetailsManager();
            frame.DetailsOnStudsJoistsManager = new AdditionalDetailsManager();
            frame.AdditionalDetailsManager = new AdditionalDetailsManager();
        }

        private void DeleteDetails(AdditionalDetailsManager manager)
        {
            if (manager != null)
                Doc.Delete(manager.GetAllBeams(Doc).Select(x => x.Id).ToList());
        }

        /// <summary>The frame's managers of details, those of its configuration and its additional details.</summary>
        private static IEnumerable<AdditionalDetailsManager> Managers(TotalFrame frame) =>
            new[] { frame.DetailsOnHorizontalManager, frame.VerticalHoleManager, frame.DetailsOnStudsJoistsManager, frame.AdditionalDetailsManager, frame.AdditionalElementsManager }
                .Where(x => x != null);

        /// <summary>The frames of the document's framed hosts.</summary>
        private static List<TotalFrame> AllFrames(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(HostObject)).Cast<HostObject>().SelectMany(x => x.GetTotalFramesFromElement()).ToList();

        /// <summary>The frame that records the detail; null where none does.</summary>
        private static TotalFrame FrameRecording(List<TotalFrame> frames, string uniqueId) =>
            frames.FirstOrDefault(x => Managers(x).Any(m => m.AdditionalDetails.Contains(uniqueId)));
    }
}
