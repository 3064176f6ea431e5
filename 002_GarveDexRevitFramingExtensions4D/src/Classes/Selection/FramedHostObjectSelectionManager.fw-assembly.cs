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
        /// The opening whose framing holds the frame element selected (else picked), with its UID and the element's
        /// host and frame; null when none does. checkForOpeningOnly lets only such elements be picked. The element's
        /// frame is always looked for (checkForFrame), and the middle frame is not told apart (checkMiddleFrame).
        /// </summary>
        public static FrameOpening GetSingleOpeningAndFrame(UIDocument uiDoc, out string openingUid, out WallAndFrames wallAndFrames,
            bool checkMiddleFrame, bool checkForOpeningOnly, bool checkForFrame)
        {
            var filter = checkForOpeningOnly ? new StudInOpeningSelectionFilter() : (ISelectionFilter)new StudSelectionFilter(true);
            var stud = StudSelectionManager.GetSingleStud(uiDoc, out wallAndFrames, filter);
            var opening = stud == null ? null : FrameOpeningUtils.FindOpeningByBeamUid(wallAndFrames?.Frames.FirstOrDefault(), stud.UniqueId);
            openingUid = opening?.OpeningInfo?.OpeningUID;
            return opening;
        }
    }
}
