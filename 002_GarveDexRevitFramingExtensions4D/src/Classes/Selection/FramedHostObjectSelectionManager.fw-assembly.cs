using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    public static partial class FramedHostObjectSelectionManager
    {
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
            openingUid = null;
            wallAndFrames = null;
            var studInOpening = new StudInOpeningSelectionFilter();
            var filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[0], true,
                e => !checkForOpeningOnly && studInOpening.AllowElement(e) || e is FamilyInstance { Host: HostObject host } &&
                     (!checkForFrame || TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(host)).Layers.Any()));
            var selected = SelectionUtils.GetElementsFromSelection(uiDoc, null, filter);
            var element = selected.Count == 1 ? selected[0] : SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, string.Empty);
            if (element == null)
                return;
            if (!checkForOpeningOnly && studInOpening.AllowElement(element))
            {
                wallAndFrames = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element);
                openingUid = FrameOpeningUtils.FindOpeningByBeamUid(wallAndFrames?.Frames.FirstOrDefault(), element.UniqueId)?.OpeningInfo?.OpeningUID;
                return;
            }

            openingUid = element.UniqueId;
            wallAndFrames = WallAndFrames.Get(((FamilyInstance)element).Host);
            if (checkMiddleFrame)
                wallAndFrames.Frames = new List<TotalFrame> { TotalFrameUtils.GetMainFrame(wallAndFrames.FrameHost) }.Where(x => x != null).ToList();
        }
    }
}
