using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds the framed hosts, and their frames, that the user selected or picks.
    /// </summary>
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// The framed hosts selected (else picked): a host with all its frames, a frame element's host with the
        /// element's frame; one entry a host.
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string message = "")
        {
            return GetHostsAndFramesFromStudOrHost(doc, uiDoc, out _, message, false, false, false, false, false);
        }

        /// <param name="invalidStudsInfo">What the frame elements selected store whose frame is not found.</param>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, out List<StudInfo> invalidStudsInfo, string message,
            bool pickFrameHosts, bool skipFramedWallChecking, bool useFrameHostOnlyIfAvailable, bool clearSelectionIfMoreThanOne, bool clearSelectionAfter,
            ISelectionFilter additionalFilter = null)
        {
            return GetHostsAndFrames(doc, uiDoc, out invalidStudsInfo, message, pickFrameHosts, skipFramedWallChecking, useFrameHostOnlyIfAvailable,
                clearSelectionIfMoreThanOne, clearSelectionAfter, true, additionalFilter);
        }

        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string message,
            bool pickFrameHosts = false, bool skipFramedWallChecking = false, bool useFrameHostOnlyIfAvailable = true, bool clearSelectionIfMoreThanOne = false,
            bool clearSelectionAfter = false, bool allowMultiple = true, ISelectionFilter additionalFilter = null)
        {
            return GetHostsAndFrames(doc, uiDoc, out _, message, pickFrameHosts, skipFramedWallChecking, useFrameHostOnlyIfAvailable,
                clearSelectionIfMoreThanOne, clearSelectionAfter, allowMultiple, additionalFilter);
        }

        /// <summary>
        /// The hosts selected (else picked): a host with all its frames, a frame element's host with the element's frame
        /// (with all its frames where useFrameHostOnlyIfAvailable); one entry a host. pickFrameHosts takes hosts only,
        /// skipFramedWallChecking also hosts with no frame; clearSelectionIfMoreThanOne drops a selection of more than
        /// one element and prompts.
        /// </summary>
        private static List<WallAndFrames> GetHostsAndFrames(Document doc, UIDocument uiDoc, out List<StudInfo> invalidStudsInfo, string message,
            bool pickFrameHosts, bool skipFramedWallChecking, bool useFrameHostOnlyIfAvailable, bool clearSelectionIfMoreThanOne, bool clearSelectionAfter,
            bool allowMultiple, ISelectionFilter additionalFilter)
        {
            var studFilter = new StudSelectionFilter(true);
            var filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[0], true,
                e => (!pickFrameHosts && studFilter.AllowElement(e)
                      || e is HostObject && (skipFramedWallChecking || TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(e)).Layers.Any()))
                     && additionalFilter?.AllowElement(e) != false);
            var elements = SelectionUtils.GetElementsFromSelection(uiDoc, null, filter);
            if (clearSelectionIfMoreThanOne && elements.Count > 1)
            {
                uiDoc.ClearSelection();
                elements.Clear();
            }

            if (!elements.Any())
            {
                try
                {
                    elements = allowMultiple
                        ? uiDoc.Selection.PickObjects(ObjectType.Element, filter, message).Select(doc.GetElement).ToList()
                        : new List<Element> { doc.GetElement(uiDoc.Selection.PickObject(ObjectType.Element, filter, message)) };
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }
            }

            if (clearSelectionAfter)
                uiDoc.ClearSelection();

            invalidStudsInfo = new List<StudInfo>();
            var hostsAndFrames = new List<WallAndFrames>();
            foreach (var element in elements)
            {
                var found = element is HostObject host ? WallAndFrames.Get(host) : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element);
                if (found == null)
                {
                    invalidStudsInfo.Add(StudInfo.GetStudInfoFromElement(element));
                    continue;
                }

                if (useFrameHostOnlyIfAvailable)
                    found = WallAndFrames.Get(found.FrameHost);
                var known = hostsAndFrames.FirstOrDefault(x => x.FrameHost.UniqueId == found.FrameHost.UniqueId);
                if (known == null)
                    hostsAndFrames.Add(found);
                else
                    foreach (var frame in found.Frames.Where(f => known.Frames.All(k => k.LayerInfo?.Number != f.LayerInfo?.Number)))
                        known.AddFrame(frame);
            }

            return hostsAndFrames;
        }

        /// <summary>
        /// The opening selected (else picked): a door, window or other insert of a host, of a framed host only where
        /// checkForFrame; where checkForOpeningOnly is off, a frame element that an opening's framing holds stands for
        /// that opening. Gives its UID and its host with the host's frames (the main frame alone where
        /// checkMiddleFrame), or the frame element's host and frame; null where nothing is picked.
        /// </summary>
        public static void GetSingleOpeningAndFrame(UIDocument uiDoc, out string openingUid, out WallAndFrames wallAndFrames,
            bool checkMiddleFrame, bool checkForOpeningOnly, bool checkForFrame)
        {
            GetSingleOpeningAndFrame(uiDoc, OpeningSelectionFilterFactory.GetSelectionFilter(DataClasses.DefaultConfig.WallOpeningType.Undefined, checkForFrame, !checkForOpeningOnly),
                out openingUid, out wallAndFrames, out _, checkMiddleFrame);
        }

        /// <summary>
        /// The hosts of the running tool's kind to frame: those selected, else those the user picks.
        /// </summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc)
        {
            return PromptToSelectHostObjects(uiDoc).Select(h => new FramingHost(h)).ToList();
        }

        /// <summary>
        /// The selected hosts of the running tool's kind, else those the user picks (none when the pick is cancelled).
        /// </summary>
        public static List<HostObject> PromptToSelectHostObjects(UIDocument uiDoc)
        {
            var filter = HostsOfToolFilter();
            var hosts = GetHostObjectsFromSelection(uiDoc, filter);
            if (hosts.Any())
            {
                return hosts;
            }

            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter).Select(uiDoc.Document.GetElement).OfType<HostObject>().ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<HostObject>();
            }
        }

        /// <summary>
        /// The one host of the running tool's kind that the user picks; null when the pick is cancelled.
        /// </summary>
        public static HostObject PrompToSelectHostObject(UIDocument uiDoc)
        {
            return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, HostsOfToolFilter(), string.Empty) as HostObject;
        }

        /// <summary>
        /// The selected hosts that pass the filter.
        /// </summary>
        public static List<HostObject> GetHostObjectsFromSelection(UIDocument uiDoc, ISelectionFilter filter)
        {
            return SelectionUtils.GetElementsFromSelection(uiDoc, null, filter).OfType<HostObject>().ToList();
        }

        private static ISelectionFilter HostsOfToolFilter()
        {
            return new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { GLOBAL_STATE.GetBuiltinCategoryOfTool() }, false, e => e is HostObject);
        }

        /// <summary>The hosts to frame (selected, else picked) that the filter passes too; all of them without one.</summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc, ISelectionFilter filter)
        {
            return PromptToSelectHostObjects(uiDoc).Where(h => filter == null || filter.AllowElement(h)).Select(h => new FramingHost(h)).ToList();
        }

        /// <summary>
        /// The opening that <paramref name="filter"/> allows, selected (else picked): its UID, its host with the host's
        /// frames (the main frame alone where checkMiddleFrame) and those frames; a frame element of an opening's framing
        /// stands for that opening. Null where nothing is picked.
        /// </summary>
        public static void GetSingleOpeningAndFrame(UIDocument uiDoc, ISelectionFilter filter, out string openingUid,
            out WallAndFrames wallAndFrames, out List<TotalFrame> frames, bool checkMiddleFrame)
        {
            openingUid = null;
            wallAndFrames = null;
            frames = new List<TotalFrame>();
            var selected = SelectionUtils.GetElementsFromSelection(uiDoc, null, filter);
            var element = selected.Count == 1 ? selected[0] : SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, string.Empty);
            if (element == null)
                return;
            if (new StudInOpeningSelectionFilter().AllowElement(element))
            {
                wallAndFrames = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element);
                openingUid = FrameOpeningUtils.FindOpeningByBeamUid(wallAndFrames?.Frames.FirstOrDefault(), element.UniqueId)?.OpeningInfo?.OpeningUID;
            }
            else if (element is FamilyInstance { Host: HostObject host })
            {
                openingUid = element.UniqueId;
                wallAndFrames = WallAndFrames.Get(host);
                if (checkMiddleFrame)
                    wallAndFrames.Frames = new List<TotalFrame> { TotalFrameUtils.GetMainFrame(wallAndFrames.FrameHost) }.Where(x => x != null).ToList();
            }
            frames = wallAndFrames?.Frames ?? frames;
        }
    }
}
