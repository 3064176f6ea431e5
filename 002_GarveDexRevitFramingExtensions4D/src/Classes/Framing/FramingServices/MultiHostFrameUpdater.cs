/*
 * Updates the existing frames of one or more framed hosts, with a progress bar the user can
 * cancel. The parameterless UpdateFrame takes hosts and their frames from the selection, sorts
 * them by level and id and hands them to the list overload. The list overload walks each host's
 * sorted frames and updates each frame that has a main layer inside its own transaction group.
 * That group is rolled back when the update throws or the user cancels, and assimilated otherwise.
 * UpdateFrameByMaxSpacing first adds evenly spaced studs to wide bays outside openings, then runs
 * the same update on those hosts.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Mui = Ac.Mui;

using GarveDex.ElementUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GlobalCache = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.Extensions;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.Cache;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFrameUpdater
    {
        private readonly Document _doc;
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Initializes new instance of MultiHostFrameUpdater
        /// </summary>
        /// <param name="uiDoc"></param>
        public MultiHostFrameUpdater(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
            _uiDoc = uiDoc;
        }

        public Result UpdateFrame()
        {
            var result = Result.Succeeded;
            try
            {
                // Hosts come from the current selection of hosts or frame studs; each entry pairs
                // a host with its frames.
                var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc, "", false, false, false,
                            false, false, true);
                // Sorting fixes the processing order to level and then id, and the progress count
                // follows that order.
                hosts = SortUtilities.SortByLevelAndId(hosts);
                _uiDoc.ClearSelection();
                result = UpdateFrame(hosts);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { result = Result.Cancelled; }
            catch { result = Result.Failed; }
            finally
            {
                // The list overload hides the bar itself; this covers an exception thrown before
                // or after that call.
                if (Progress.IsShown) Progress.Hide();
            }
            return result;
        }
        public Result UpdateFrame(List<WallAndFrames> selectedWalls)
        {
            var result = Result.Succeeded;
            try
            {
                // An empty list returns Succeeded without ever showing the progress bar.
                if(selectedWalls.Count > 0)
                {
                    Progress.Show(Mui.Localization.GetString("messageUpdatingFrame"), true, false);
                    Progress.ShowCancelButton();
                    var hostNumber = 0;
                    foreach (var f in selectedWalls)
                    {
                        // The status shows the running position, for example 3 of 10, followed by
                        // the host's id and mark.
                        Progress.SetStatus(string.Format(
                            FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames"), ++hostNumber, selectedWalls.Count,
                            f.FrameHost.DirectFrameHost.Id.IntOrLong(), f.FrameHost.DirectFrameHost.GetMark()));
                        // The cache key is a fixed prefix plus the host's UniqueId, so the flag is
                        // per host; when it is set, the frames collected earlier are replaced by
                        // ones read again from the element.
                        if (GlobalCache.CacheManager.IsSet("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + f.FrameHost.DirectFrameHost.UniqueId))
                        {
                            f.Frames = TotalFrameUtils.GetTotalFramesFromElement(f.FrameHost);
                        }
                        var action = FrameAction.Update;
                        {
                            // Frames are sorted first, so the updates below run in that order.
                            f.SortFrames();
                            foreach (var t in f.Frames)
                            {
                                // Only frames with layer info and a main layer are updated; the
                                // others go to the structure-changed branch below.
                                if (t.LayerInfo != null && t.LayerInfo.MainLayer != null)
                                {
                                    // Pending work is committed first so the group starts with no
                                    // transaction open.
                                    GlobalTransaction.CommitOnlyTransaction();
                                    using (TransactionGroup tr = new TransactionGroup(_doc))
                                    {
                                    var updateFailed = false;
                                    try
                                    {
                                        // A failed start is ignored and the update still runs; the
                                        // rollback or assimilate call further down is likewise
                                        // guarded.
                                        tr.Start(ConfigAppDomain.GetComponentDisplayName() +  "Inner");
                                    }
                                    catch { }
                                    // Committing before and after the update keeps its changes
                                    // inside the group, so the group can roll back or merge
                                    // exactly this frame's work.
                                    GlobalTransaction.CommitTransactionWallPlus();
                                    try
                                    {
                                        if (action == FrameAction.Update)
                                        {
                                            FramingUpdater updater = new FramingUpdater(f.FrameHost, t);
                                            updater.UpdateFrame(t, false);
                                        }
                                    }
                                    catch { updateFailed = true; }
                                    GlobalTransaction.CommitTransactionWallPlus();
                                    try
                                    {
                                        // Rollback discards only this frame's changes. Assimilate
                                        // merges the group's transactions into one undo step.
                                        if (updateFailed || (Progress.IsShown && Progress.WasTerminatedByUser)) { tr.RollBack(); }
                                        else { tr.Assimilate(); }
                                    }
                                    catch { }
                                    }
                                    // Cancel is checked after each frame, so frames already
                                    // assimilated stay. The method returns Cancelled at once, and
                                    // the finally block hides the bar.
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        return Result.Cancelled;

                                    // The active view is refreshed between frames only when
                                    // several hosts are processed.
                                    if(selectedWalls.Count > 1)
                                    {
                                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);//Selection and plate camera change and try to access it, but not in valid range
                                    }
                                }
                                else
                                {
                                    // The progress bar is hidden only for the duration of the
                                    // structure-changed call.
                                    Progress.Hide(false);
                                    FrameActionUtils.FrameHostStructureChanged(f.FrameHost);
                                    Progress.Show(false);
                                }
                            }
                        }
                    }
                }

            }
            catch { result = Result.Failed; }
            finally
            {
                if(Progress.IsShown) Progress.Hide();
            }
            return result;
        }

        /// <summary>
        /// The frames of the hosts selected (else picked) get studs in each bay between two of their studs that is
        /// wider than the frame's spacing, evenly, so that no bay is wider; the bays of their openings are left as
        /// they are and their other studs are kept. Then the frames are updated.
        /// </summary>
        public Result UpdateFrameByMaxSpacing()
        {
            // All studs are created first, then the list overload updates every frame in one pass;
            // an empty pick returns Cancelled without an update.
            var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc, "", false, false, false, false, false, true);
            foreach (var host in hosts)
                foreach (var frame in host.Frames)
                    AddStudsByMaxSpacing(host.FrameHost, frame);
            return hosts.Count == 0 ? Result.Cancelled : UpdateFrame(hosts);
        }

        private void AddStudsByMaxSpacing(FramingHost host, TotalFrame frame)
        {
            // A null CommonWallFrameInfo makes the comparison false, so the default vertical stud
            // spacing is used.
            var spacing = frame.CommonWallFrameInfo?.Spacing > 0 ? frame.CommonWallFrameInfo.Spacing : frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.Spacing;
            var leftToRight = host.Fv.LeftToRight;
            // Along projects a beam's start point onto the host's left-to-right direction, giving
            // its position along the host.
            double Along(Element beam) => ((LocationCurve)beam.Location).Curve.GetEndPoint(0).DotProduct(leftToRight);
            // A null at any step of the chain yields an empty array, and beams without a location
            // curve are dropped.
            Element[] Beams(Profile.ProfileCurve curve) => curve?.FramingBeamsMngr?.FramingBeams?.Select(x => x?.GetBeam(_doc)).Where(x => x?.Location is LocationCurve).ToArray() ?? new Element[0];
            // Studs are the beams of all vertical segments, limited to family instances and
            // ordered by position, so consecutive pairs bound a bay.
            var studs = frame.GetVerticalSegmentsSortedFromStart(_doc).SelectMany(x => Beams(x.ProfileCurve)).OfType<FamilyInstance>().OrderBy(Along).ToList();
            // Each opening's header and sill beams become an interval between the smaller and
            // larger projection of their two end points.
            var openings = frame.FrameOpenings.SelectMany(x => new[] { x.HeaderFrame, x.SillFrame }).Where(x => x != null).SelectMany(x => Beams(x.ProfileCurve))
                .Select(x => ((LocationCurve)x.Location).Curve).Select(x => (Min: System.Math.Min(x.GetEndPoint(0).DotProduct(leftToRight), x.GetEndPoint(1).DotProduct(leftToRight)),
                    Max: System.Math.Max(x.GetEndPoint(0).DotProduct(leftToRight), x.GetEndPoint(1).DotProduct(leftToRight)))).ToList();
            // With no usable spacing or fewer than two studs there is no bay to fill.
            if (spacing <= 0 || studs.Count < 2)
                return;
            // the studs added go in a group of their own, which the frame's update keeps (its first group it lays by the spacing)
            if (frame.VerticalSegmentGroups.Count == 0)
                frame.VerticalSegmentGroups.Add(new VerticalFrameSegmentGroup(FramingExtensions4D.Frame.FrameSide.Left, 0));
            // Index 0 is created first when missing, so the added group always lands at index 1;
            // an existing group at index 1 is reused.
            var group = frame.VerticalSegmentGroups.ElementAtOrDefault(1);
            if (group == null)
                frame.VerticalSegmentGroups.Add(group = new VerticalFrameSegmentGroup(FramingExtensions4D.Frame.FrameSide.Left, 1));
            for (var i = 1; i < studs.Count; i++)
            {
                var (left, right) = (Along(studs[i - 1]), Along(studs[i]));
                // The count is how many studs split the bay into parts no wider than the spacing.
                // A 1000 bay at 400 gives ceil(2.5)=3, minus 1, so 2 studs. An 800 bay gives 1
                // stud. The 1e-9 keeps a rounding error just above 2 from yielding 2 studs.
                var count = (int)System.Math.Ceiling((right - left) / spacing - 1e-9) - 1;
                // A bay is skipped when any opening interval overlaps it; an opening that only
                // touches a stud does not count.
                if (count <= 0 || openings.Any(x => x.Min < right && x.Max > left))
                    continue;
                for (var n = 1; n <= count; n++)
                {
                    // Each new stud copies the left stud's curve, shifted by n/(count+1) of the
                    // bay. For a 1000 bay with 2 studs, the shifts are about 333 and 667.
                    var line = ((LocationCurve)studs[i - 1].Location).Curve.CreateTransformed(Transform.CreateTranslation(leftToRight.Multiply((right - left) * n / (count + 1))));
                    // The new stud uses the left stud's symbol and level.
                    var stud = _doc.Create.NewFamilyInstance(line, studs[i - 1].Symbol, _doc.GetElement(studs[i - 1].LevelId) as Level, StructuralType.Beam);
                    // The host's UniqueId and the layer number are stored on the stud; with no
                    // layer info the number is empty.
                    StudInfo.PersistOn(stud, host.UniqueId, frame.LayerInfo?.Number.ToString() ?? string.Empty);
                    // Each stud gets its own segment with a fresh GUID, and its beam is registered
                    // on the segment's profile curve.
                    var segment = new VerticalFrameSegment { UID = System.Guid.NewGuid().ToString(), ProfileCurve = new Profile.ProfileCurve(line) };
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(stud, null));
                    group.Segments.Add(segment);
                }
            }
        }
    }
}
