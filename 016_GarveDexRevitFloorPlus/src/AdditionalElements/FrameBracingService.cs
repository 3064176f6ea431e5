using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FloorPlus.AdditionalElements
{
    /// <summary>
    /// The braces of the bracing commands: placed on a picked frame by its bracing settings (between two studs) or
    /// its corner bracing settings (at an end), stored in its <see cref="BracingManager"/>, changed in the
    /// configuration dialog, and deleted.
    /// </summary>
    public class FrameBracingService
    {
        private const double Tolerance = 1e-6;

        private readonly UIDocument _uiDoc;

        public FrameBracingService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// A brace between two picked studs of a frame, from the bottom of the first to the top of the second:
        /// continuous, across the studs between (which it cuts), at the position in the layer's depth; or, not
        /// continuous, one in each bay in the layer's centre, cut by the studs. Cancelled where a pick is cancelled
        /// or both picks are one stud.
        /// </summary>
        public Result PromptToAddBracingBetweenStuds(BraceAddPossiton position, bool continuous)
        {
            if (StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wallAndFrames) is not { } stud1
                || wallAndFrames?.Frames?.FirstOrDefault() is not { } frame || wallAndFrames.IsArc()
                || StudSelectionManager.GetSingleStud(_uiDoc, frame) is not { } stud2)
                return Result.Cancelled;

            var bays = BraceGroupUpdater.GetNeededBraceGroup(new BraceGroupBoundary(stud1, stud2), frame, wallAndFrames.FrameHost, new BraceGroupSettings()).Items;
            if (bays.Count == 0)
                return Result.Cancelled;
            frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
            var items = continuous
                ? new List<VerticalFrameSegment> { new VerticalFrameSegment(Line.CreateBound(bays[0].ProfileCurve.GetStartPoint(), bays.Last().ProfileCurve.GetEndPoint()), 0, bays[0].Side) }
                : bays;
            return Add(wallAndFrames.FrameHost, frame, new FrameBrace { Items = items, Settings = frame.BracingManager.BracingSettings.CloneXML(), Position = position, Continuous = continuous });
        }

        /// <summary>
        /// A corner brace at the end of the picked stud's frame nearer to it: from the top of the end stud down to
        /// the bottom plate at 45 degrees (steeper where the frame is shorter than its height), continuous, at the
        /// position in the layer's depth. Cancelled where the pick is cancelled or the frame has fewer than two studs.
        /// </summary>
        public Result PromptToAddCornerBrace(BraceAddPossiton position)
        {
            if (StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wallAndFrames) is not { } stud
                || wallAndFrames?.Frames?.FirstOrDefault() is not { } frame || wallAndFrames.IsArc())
                return Result.Cancelled;

            var doc = _uiDoc.Document;
            var right = wallAndFrames.FrameHost.Fv.LeftToRight;
            var up = wallAndFrames.FrameHost.Fv.BottomToTop;
            double X(Element element) => element.GetLocationCurveLine().GetEndPoint(0).DotProduct(right);
            var studs = frame.GetVerticalSegmentsSortedFromStart(doc).SelectMany(x => x.GetAllBeams(doc))
                .Where(x => x.GetLocationCurveLine() != null).OrderBy(X).ToList();
            if (studs.Count < 2)
                return Result.Cancelled;

            var atStart = X(stud) - X(studs[0]) <= X(studs.Last()) - X(stud);
            var end = atStart ? studs[0] : studs.Last();
            var side = new BraceGroupBoundary(end, end);
            var top = BraceGroupBoundary.PointAtHeight(side.Side1Line, side.GetTopHeight(up), up);
            var height = side.GetTopHeight(up) - side.GetBottomHeight(up);
            var run = Math.Min(height, Math.Abs(X(studs.Last()) - X(studs[0])));
            var bottom = top - up * height + right * (atStart ? run : -run);
            frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
            var item = new VerticalFrameSegment(Line.CreateBound(top, bottom), 0, atStart ? FrameSide.Left : FrameSide.Right);
            return Add(wallAndFrames.FrameHost, frame, new FrameBrace
            {
                Items = { item }, Settings = frame.BracingManager.CornerBracingSettings.CloneXML(), Position = position, Continuous = true
            });
        }

        /// <summary>
        /// The picked brace's settings open in the configuration dialog; OK rebuilds it by them. Cancelled where the
        /// pick is cancelled.
        /// </summary>
        public Result PromptToModifyBrace()
        {
            return PickBrace(out var wallAndFrames, out var brace) ? ShowSettings(wallAndFrames, brace) : Result.Cancelled;
        }

        /// <summary>The picked brace's beams are deleted, and its record on the frame.</summary>
        public Result PromptToDeleteBrace()
        {
            if (!PickBrace(out var wallAndFrames, out var brace))
                return Result.Cancelled;
            var frame = wallAndFrames.Frames[0];
            brace.Items.ForEach(x => x.RemoveAllBeams(_uiDoc.Document));
            frame.BracingManager.Braces.Remove(brace);
            frame.PersistOn(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer);
            return Result.Succeeded;
        }

        /// <summary>
        /// Places the brace's beams anew by its settings, as <see cref="BraceGroupUpdater"/> places a brace group's:
        /// a continuous brace then moves to its position in the layer's depth (flush with a face, its width
        /// inside the layer) and cuts the studs it crosses; and stores the frame.
        /// </summary>
        public static void Update(FramingHost frameHost, TotalFrame frame, FrameBrace brace)
        {
            var doc = frameHost.Document;
            var width = frame.LayerInfo.GetCurrentLayerWidth();
            var symbol = brace.Settings.GetFramingSymbol(doc, width);
            // The stored frame keeps no curves: a brace's line is its beam's, taken back to the layer's centre.
            foreach (var item in brace.Items.Where(x => x.ProfileCurve != null && x.ProfileCurve.GetCurve() == null))
            {
                if (item.GetFirstFramingBeam(doc) is { } placed)
                    item.ProfileCurve.SetCurve(placed.GetLocationCurveLineAsCopy().CreateTransformed(Transform.CreateTranslation(-Shift(frameHost, width, brace, placed.Symbol))));
            }

            var group = new BraceGroup { Items = brace.Items };
            var updater = new BraceGroupUpdater(frame, frameHost, frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc, width));
            updater.CreateUpdate(group, symbol, null);
            if (!brace.Continuous)
            {
                updater.CutBraceGroup(group);
            }
            else
            {
                var shift = Shift(frameHost, width, brace, symbol);
                var right = frameHost.Fv.LeftToRight;
                var studs = frame.GetVerticalSegmentsSortedFromStart(doc).SelectMany(x => x.GetAllBeams(doc)).ToList();
                foreach (var beam in group.GetAllBeams(doc))
                {
                    if (!shift.IsZeroLength())
                        ElementTransformUtils.MoveElement(doc, beam.Id, shift);
                    var line = beam.GetLocationCurveLine();
                    double from = line.GetEndPoint(0).DotProduct(right), to = line.GetEndPoint(1).DotProduct(right);
                    foreach (var stud in studs.Where(x => x.GetLocationCurveLine() is { } l
                                 && l.GetEndPoint(0).DotProduct(right) >= Math.Min(from, to) - Tolerance && l.GetEndPoint(0).DotProduct(right) <= Math.Max(from, to) + Tolerance))
                    {
                        if (SolidSolidCutUtils.CanElementCutElement(beam, stud, out _))
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, stud, beam);
                    }
                }
            }

            BeamAutoParameterFiller.AutoCalculateFormulas(doc, frame, brace.GetAllBeams(doc), frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
        }

        // How far a continuous brace of the type stands off the layer's centre: flush with the face of its position.
        private static XYZ Shift(FramingHost frameHost, double width, FrameBrace brace, FamilySymbol symbol)
        {
            var face = !brace.Continuous ? 0 : brace.Position == BraceAddPossiton.ToExterior ? 1 : brace.Position == BraceAddPossiton.ToInterior ? -1 : 0;
            return frameHost.Fv.Normal * (face * (width - FramingBeamUtils.GetB(symbol)) / 2);
        }

        // A brace needs its type: without one in the document nothing is placed.
        private static Result Add(FramingHost frameHost, TotalFrame frame, FrameBrace brace)
        {
            if (brace.Settings?.GetFramingSymbol(frameHost.Document, frame.LayerInfo.GetCurrentLayerWidth()) == null)
                return Result.Cancelled;
            frame.BracingManager.Braces.Add(brace);
            Update(frameHost, frame, brace);
            return Result.Succeeded;
        }

        private bool PickBrace(out WallAndFrames wallAndFrames, out FrameBrace brace)
        {
            wallAndFrames = null;
            brace = null;
            var element = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, new BraceSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud"));
            wallAndFrames = element == null ? null : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element);
            brace = wallAndFrames?.Frames?.FirstOrDefault()?.BracingManager?.FindBraceByBeamUid(element.UniqueId);
            return brace != null;
        }

        // the window (WPF) in a method of its own: the picks above run without loading it
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result ShowSettings(WallAndFrames wallAndFrames, FrameBrace brace) =>
            MainWindow.ShowToModify(_uiDoc.Document, wallAndFrames.Frames[0], Ac.Mui.Localization.GetString("cModifyBrace"),
                (window, beamCache) => window.Init(brace.Settings, wallAndFrames.Frames[0], _uiDoc.Document, beamCache),
                () => Update(wallAndFrames.FrameHost, wallAndFrames.Frames[0], brace));

        /// <summary>A frame element that a placed brace of its frame holds.</summary>
        private class BraceSelectionFilter : ISelectionFilter
        {
            private readonly StudSelectionFilter _studFilter = new StudSelectionFilter(true);

            // An element whose frame can't be read is refused, as the brace group filter refuses it.
            public bool AllowElement(Element elem)
            {
                try
                {
                    return _studFilter.AllowElement(elem) && ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem)?.BracingManager?.FindBraceByBeamUid(elem.UniqueId) != null;
                }
                catch
                {
                    return false;
                }
            }

            public bool AllowReference(Reference reference, XYZ position) => false;
        }
    }
}
