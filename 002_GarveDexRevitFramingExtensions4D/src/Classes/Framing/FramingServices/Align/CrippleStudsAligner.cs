/*
 * Rebuilds the cripple studs above and below a frame's openings at the frame's spacing, either on
 * the grid of its studs or counted from the opening's left side, and records that choice on the
 * frame. PromptToAllignCripples resolves the pick to a host, a frame and an opening. LayCripples
 * then replaces each opening's cripples with new beams, and the frame is updated once at the end.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align
{
    /// <summary>
    /// Turns a frame's option AutoAllignCripplesWithStuds on or off and lays the cripples above and below its
    /// openings again by it: on the frame's stud grid (its first stud and the spacing), or at the spacing from the
    /// opening's left side.
    /// </summary>
    public static class CrippleStudsAligner
    {
        /// <summary>
        /// A frame element picked: where it belongs to an opening (its cripples, header or sill), that opening's
        /// cripples are laid again, else those of all the frame's openings; the frame keeps the option.
        /// </summary>
        public static Result PromptToAllignCripples(UIDocument uiDoc, bool allignWithStuds)
        {
            var picked = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new StudSelectionFilter(true),
                FramingLocalizationUtils.GetString("messageSelectStud"));
            // A cancelled pick, or an element that leads to no host or frame, returns Cancelled
            // before anything changes.
            var host = picked == null ? null : ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(picked);
            var frame = host == null ? null : ExtractFrameRelatedDataFromElement.GetFrameFromStud(picked, host);
            if (frame == null)
                return Result.Cancelled;
            frame.CommonWallFrameInfo ??= new CommonWallFrameInfo();
            frame.CommonWallFrameInfo.ToolsSettings ??= new DataClasses.DefaultConfig.ViewModel.ToolSettings();
            frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds = allignWithStuds;
            // A header or sill beam is matched first; otherwise the opening is looked up by the
            // picked beam's unique id.
            var opening = frame.FrameOpenings.FirstOrDefault(x => x.HeaderFrame?.ProfileCurve?.IsBeamPresent(picked.UniqueId) == true
                                                                  || x.SillFrame?.ProfileCurve?.IsBeamPresent(picked.UniqueId) == true)
                          ?? FrameOpeningUtils.FindOpeningByBeamUid(frame, picked.UniqueId);
            foreach (var frameOpening in opening == null ? frame.FrameOpenings : new List<FrameOpening> { opening })
                LayCripples(uiDoc.Document, host, frame, frameOpening, allignWithStuds);
            // The frame is updated once, after the cripples of every opening have been laid.
            FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);
            return Result.Succeeded;
        }

        private static void LayCripples(Document doc, FramingHost host, TotalFrame frame, FrameOpening opening, bool allignWithStuds)
        {
            var leftToRight = host.Fv.LeftToRight;
            double Along(XYZ point) => point.DotProduct(leftToRight);
            Line LineOf(Element e) => (e?.Location as LocationCurve)?.Curve as Line;
            // The opening's span along the frame comes from the line of its header's first beam.
            var across = LineOf(opening.HeaderFrame?.ProfileCurve?.FramingBeamsMngr.FramingBeams.FirstOrDefault()?.GetBeam(doc));
            var spacing = frame.CommonWallFrameInfo.Spacing;
            // The stud grid starts at the leftmost start point, measured along the frame, of the
            // first beam of any vertical segment.
            var firstStud = frame.VerticalSegmentGroups.SelectMany(x => x.Segments).Select(x => LineOf(x.ProfileCurve?.FramingBeamsMngr.FramingBeams.FirstOrDefault()?.GetBeam(doc)))
                .Where(x => x != null).Select(x => Along(x.GetEndPoint(0))).OrderBy(x => x).Cast<double?>().FirstOrDefault();
            // Without a header beam, a positive spacing or any stud, the opening's cripples are
            // left as they are.
            if (across == null || spacing <= 0 || firstStud == null)
                return;
            var left = System.Math.Min(Along(across.GetEndPoint(0)), Along(across.GetEndPoint(1)));
            var right = System.Math.Max(Along(across.GetEndPoint(0)), Along(across.GetEndPoint(1)));
            // When aligned, the start snaps down to the grid line at or left of the opening. For
            // example, first stud 0.5, spacing 2, left 3.2 and right 9 give from 2.5 and cripples
            // at 4.5, 6.5 and 8.5. When not aligned, from is 3.2 and the cripples stand at 5.2 and
            // 7.2.
            var from = allignWithStuds ? firstStud.Value + System.Math.Floor((left - firstStud.Value) / spacing) * spacing : left;
            var positions = new List<double>();
            // The small margin keeps a cripple from landing on either side of the opening.
            for (var at = from + spacing; at < right - 1e-9; at += spacing)
                if (at > left + 1e-9)
                    positions.Add(at);
            // The top and bottom cripples are laid at the same positions, and a manager with no
            // studs is skipped.
            foreach (var manager in new[] { opening.TopCrippleStudsManager, opening.BottomCrippleStudsManager }.Where(x => x?.Studs?.Count > 0))
            {
                var beams = manager.Studs.SelectMany(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams).Select(x => x.GetBeam(doc)).OfType<FamilyInstance>().ToList();
                if (beams.Count == 0)
                    continue;
                // The first beam is the model: each cripple takes its type, level and line, with
                // the line shifted along the frame so that its start lands on the position.
                var model = beams[0];
                var line = LineOf(model);
                var studs = positions.Select((at, i) =>
                {
                    var placed = (Line)line.CreateTransformed(Transform.CreateTranslation(leftToRight.Multiply(at - Along(line.GetEndPoint(0)))));
                    var cripple = doc.Create.NewFamilyInstance(placed, model.Symbol, doc.GetElement(model.LevelId) as Level, StructuralType.Beam);
                    StudInfo.PersistOn(cripple, host.UniqueId, frame.LayerInfo?.Number.ToString() ?? string.Empty);
                    var stud = new VerticalFrameSegment { UID = System.Guid.NewGuid().ToString(), Number = i + 1, ProfileCurve = new ProfileCurve(placed) };
                    stud.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(cripple, null));
                    return stud;
                }).ToList();
                // The old beams are deleted only after the new ones exist, because the model is
                // read while placing them. With no positions, that side is left with no cripples.
                foreach (var beam in beams)
                    doc.Delete(beam.Id);
                manager.Studs = studs;
            }
        }
    }
}
