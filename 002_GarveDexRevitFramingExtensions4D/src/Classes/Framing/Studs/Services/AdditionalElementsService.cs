using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>
    /// Adds elements to a frame and takes them off it: rows of bridging, noggings or blocking between two studs and
    /// beams from outside the frame (its additional horizontals), additional, support and ridge studs, vertical blocks and
    /// members along lines (its additional elements on lines of their own); each is stored on the frame.
    /// </summary>
    public class AdditionalElementsService
    {
        private const double Tolerance = 1e-6;

        private readonly UIDocument _uiDoc;
        private readonly string _title;

        /// <param name="title">The caption of the settings dialog and the prompt for lines (the command's name).</param>
        public AdditionalElementsService(UIDocument uiDoc, string title = null)
        {
            _uiDoc = uiDoc;
            _title = title;
        }

        /// <summary>
        /// Two picked studs (upright segments) of a frame bound a bay; the row of the settings the dialog gives is placed across it.
        /// </summary>
        public Result PromptToAddHorizontalElement()
        {
            var stud1 = StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wallAndFrames, new VerticalJoistOrStudLineSelectionFilter(_uiDoc.Document));
            var frame = wallAndFrames?.Frames?.FirstOrDefault();
            var stud2 = stud1 == null || frame == null ? null : StudSelectionManager.GetSingleStud(_uiDoc, frame, new VerticalJoistOrStudLineSelectionFilter(_uiDoc.Document));
            if (stud2 == null || stud2.Id == stud1.Id)
                return Result.Cancelled;
            var data = new AdditionalElementCreateData { Settings = { Settings = { TypeUID = Symbol(stud1)?.UniqueId } } };
            if (!ShowHorizontalSettings(data, frame, _uiDoc.Document, _title))
                return Result.Cancelled;
            return AddHorizontalElement(wallAndFrames.FrameHost, frame, stud1, stud2, data) ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Places the rows of the settings (of their type, else the first stud's) across the bay between the faces of
        /// the two studs, within the height they share: <see cref="ArrayNoggings.Number"/> rows at the array's offset and
        /// spacing from the bottom (from the top where the array says so), spread evenly where it gives no spacing;
        /// stores them on the frame as one additional horizontal. False where the bay holds no row.
        /// </summary>
        public static bool AddHorizontalElement(FramingHost frameHost, TotalFrame frame, FamilyInstance stud1, FamilyInstance stud2, AdditionalElementCreateData data)
        {
            var element = new AdditionalHorizontalElement { CreateData = data, StudUIDs = new List<string> { stud1.UniqueId, stud2.UniqueId } };
            if (!LayHorizontal(frameHost, frame, element, stud1, stud2))
                return false;
            frame.AdditionalHorizontalElements.Add(element);
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            return true;
        }

        /// <summary>
        /// Lays the rows of an additional horizontal that the frame made again, by its settings, between its two studs
        /// as they stand now, in place of its rows of before; one whose studs are gone is left as it is.
        /// </summary>
        public static void LayHorizontalAgain(FramingHost frameHost, TotalFrame frame, AdditionalHorizontalElement element)
        {
            var studs = element.StudUIDs?.Select(x => frameHost.Document.GetElement(x)).OfType<FamilyInstance>().ToList();
            if (element.CreateData == null || studs?.Count != 2)
                return;
            element.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
            LayHorizontal(frameHost, frame, element, studs[0], studs[1]);
        }

        private static bool LayHorizontal(FramingHost frameHost, TotalFrame frame, AdditionalHorizontalElement element, FamilyInstance stud1, FamilyInstance stud2)
        {
            var data = element.CreateData;
            var doc = frameHost.Document;
            var right = frameHost.Fv.LeftToRight;
            var up = frameHost.Fv.BottomToTop;
            var studs = new[] { stud1, stud2 }.Where(x => x.GetLocationCurveLine() != null)
                .OrderBy(x => x.GetLocationCurveLine().GetEndPoint(0).DotProduct(right)).ToList();
            var symbol = data.Settings.Settings.GetFramingSymbol(doc, frame.LayerInfo?.GetCurrentLayerWidth() ?? 0) ?? Symbol(stud1);
            if (studs.Count < 2 || symbol == null)
                return false;

            var left = studs[0].GetLocationCurveLine();
            var from = left.GetEndPoint(0).DotProduct(right) + FramingBeamUtils.GetB(Symbol(studs[0])) / 2;
            var to = studs[1].GetLocationCurveLine().GetEndPoint(0).DotProduct(right) - FramingBeamUtils.GetB(Symbol(studs[1])) / 2;
            var bottom = studs.Max(x => Low(x.GetLocationCurveLine(), up));
            var top = studs.Min(x => High(x.GetLocationCurveLine(), up));
            var array = data.Settings.Settings.Array1;
            var count = Math.Max(1, array.Number);
            var spacing = array.Spacing > Tolerance ? array.Spacing : (top - bottom) / (count + 1);
            var offset = array.Offset > Tolerance ? array.Offset : spacing;
            var segment = new ProfileSegment { UID = element.CreatedSegment?.UID ?? Guid.NewGuid().ToString(), ProfileCurve = new ProfileCurve() };
            element.CreatedSegment = segment;
            for (var i = 0; i < count && to - from > Tolerance; i++)
            {
                var height = array.ArrayDirection == ArrayFromTopBottom.FromTop ? top - offset - i * spacing : bottom + offset + i * spacing;
                if (height < bottom - Tolerance || height > top + Tolerance)
                    break;
                var at = left.GetEndPoint(0) + up * (height - left.GetEndPoint(0).DotProduct(up));
                var line = Line.CreateBound(at + right * (from - at.DotProduct(right)), at + right * (to - at.DotProduct(right)));
                if (segment.ProfileCurve.GetCurve() == null)
                    segment.ProfileCurve.SetCurve(line);
                AddBeam(segment.ProfileCurve, frameHost, frame, line, symbol);
            }

            return segment.ProfileCurve.HasFramingBeams();
        }

        /// <summary>
        /// An additional stud (joist) at the picked point of a frame's stud or plate, or a support stud beside a picked
        /// upright element of a frame (<see cref="AdditionalElementType.SupportStudVertical"/>), of the type the dialog gives.
        /// </summary>
        public Result PromptToAddVerticalElement(AdditionalElementType elementType)
        {
            var support = elementType == AdditionalElementType.SupportStudVertical;
            ISelectionFilter filter = support
                ? new StudInAdditionalSelectionFilter(new StudSelectionFilter(true), false, elementType, true)
                : new StudSelectionFilter(true);
            var picked = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter,
                FramingLocalizationUtils.GetString(support ? "messageSelectStud" : "messageSelectStudOrPlate"), out XYZ point, true) as FamilyInstance;
            var wallAndFrames = picked == null ? null : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(picked);
            if (wallAndFrames == null || point == null)
                return Result.Cancelled;
            var frame = wallAndFrames.Frames[0];
            var info = new AdditionalVerticalInfo { TypeUID = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo?.TypeUID ?? Symbol(picked)?.UniqueId };
            if (!ShowVerticalSettings(info, frame, _uiDoc.Document, _title, elementType))
                return Result.Cancelled;
            return AddVerticalElement(wallAndFrames.FrameHost, frame, picked, point, info, elementType) ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Places the element of the settings' type (else the picked element's): a support stud against the face of
        /// the picked element on the side of the point; any other, the frame's stud nearest to the point moved along
        /// the frame to the point. Stores it on the frame with the picked element and the point's place along the frame;
        /// false where the frame has no stud to take the height of.
        /// </summary>
        public static bool AddVerticalElement(FramingHost frameHost, TotalFrame frame, FamilyInstance picked, XYZ point, AdditionalVerticalInfo info,
            AdditionalElementType elementType)
        {
            var symbol = info.GetFramingSymbol(frameHost.Document, frame.LayerInfo?.GetCurrentLayerWidth() ?? 0) ?? Symbol(picked);
            var element = new AdditionalVerticalElement { ElementType = elementType, Info = info, StudUID = picked.UniqueId, Along = point.DotProduct(frameHost.Fv.LeftToRight) };
            return AddVertical(frameHost, frame, VerticalLine(frameHost, frame, element, symbol), symbol, element);
        }

        /// <summary>
        /// The line an additional vertical stands on, from the frame as it stands now: a support stud against the face
        /// of its stud on the side of its place; a ridge stud against its stud's face on the frame's left-to-right side,
        /// from the stud's other end to its end; an additional stud or a block's axis the frame's stud nearest to its
        /// place, moved there; a member framed by a line along that line. Null where its stud or line is gone or its
        /// place not stored.
        /// </summary>
        private static Line VerticalLine(FramingHost frameHost, TotalFrame frame, AdditionalVerticalElement element, FamilySymbol symbol)
        {
            var right = frameHost.Fv.LeftToRight;
            var by = frameHost.Document.GetElement(element.StudUID ?? string.Empty);
            var stud = by as FamilyInstance;
            var line = stud?.GetLocationCurveLine();
            var shift = right * ((FramingBeamUtils.GetB(Symbol(stud)) + FramingBeamUtils.GetB(symbol)) / 2);
            return element.ElementType switch
            {
                AdditionalElementType.SupportStudVertical when line != null => Moved(line, element.Along < line.GetEndPoint(0).DotProduct(right) ? shift.Negate() : shift),
                AdditionalElementType.RidgeStud when line != null => Line.CreateBound(line.GetEndPoint(1 - element.End) + shift, line.GetEndPoint(element.End) + shift),
                AdditionalElementType.Vertical or AdditionalElementType.VerticalBlock when element.Along != null => AtPoint(frameHost, frame, element.Along.Value),
                AdditionalElementType.ByLine => (by as CurveElement)?.GeometryCurve as Line,
                _ => null
            };
        }

        /// <summary>
        /// Lays an additional vertical again as it was placed, by its settings and the frame as it stands now: its
        /// element moved onto its line (a block's items along its axis, through <see cref="AdditionalVerticalBlockUpdater"/>),
        /// with the move or delete kept on it. One with no line to stand on (see <see cref="VerticalLine"/>) is left as it is.
        /// </summary>
        public static void LayVerticalAgain(WallFramingManager manager, AdditionalVerticalElement element)
        {
            var doc = manager.FrameHost.Document;
            var width = manager.Frame.LayerInfo?.GetCurrentLayerWidth() ?? 0;
            var laid = element.CreatedSegment?.ProfileCurve?.FramingBeamsMngr.FramingBeams.FirstOrDefault();
            var block = element.ElementType == AdditionalElementType.VerticalBlock;
            var symbol = (block ? manager.Frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo?.GetDefaultSymbol(doc, width) : element.Info?.GetFramingSymbol(doc, width))
                         ?? Symbol(laid?.GetBeam(doc));
            var line = VerticalLine(manager.FrameHost, manager.Frame, element, symbol);
            if (line == null || symbol == null || laid == null)
                return;
            element.CreatedSegment.ProfileCurve.SetCurve(line);
            if (block)
                new AdditionalVerticalBlockUpdater(manager, element.Block, symbol).UpdateVertical(element.CreatedSegment);
            else
                manager.Place(line, symbol, doc.GetElement(manager.FrameHost.DirectFrameHost.LevelId) as Level, laid);
        }

        /// <summary>
        /// A vertical block at the picked point of a frame's stud or plate, its block as the dialog gives it.
        /// </summary>
        public Result PromptToAddVerticalBlock()
        {
            var picked = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, new StudSelectionFilter(true),
                FramingLocalizationUtils.GetString("messageSelectStudOrPlate"), out XYZ point, true) as FamilyInstance;
            var wallAndFrames = picked == null ? null : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(picked);
            if (wallAndFrames == null || point == null)
                return Result.Cancelled;
            var settings = new AdditionalVerticalBlockSettings();
            if (!ShowBlockSettings(settings, wallAndFrames.Frames[0], _uiDoc.Document, _title))
                return Result.Cancelled;
            return AddVerticalBlock(wallAndFrames.FrameHost, wallAndFrames.Frames[0], picked, point, settings) ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Places the block's items through <see cref="AdditionalVerticalBlockUpdater"/> along the frame's stud nearest
        /// to the point, moved to the point: side by side, centred on it, each item its count of studs of its width, of the
        /// block's override type, else the frame's stud type, else the picked element's. Stores the block on the frame;
        /// false where it places nothing.
        /// </summary>
        public static bool AddVerticalBlock(FramingHost frameHost, TotalFrame frame, FamilyInstance picked, XYZ point, AdditionalVerticalBlockSettings settings)
        {
            var doc = frameHost.Document;
            var symbol = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo?.GetDefaultSymbol(doc, frame.LayerInfo?.GetCurrentLayerWidth() ?? 0) ?? Symbol(picked);
            var element = new AdditionalVerticalElement { ElementType = AdditionalElementType.VerticalBlock, Block = settings, Along = point.DotProduct(frameHost.Fv.LeftToRight) };
            var axis = VerticalLine(frameHost, frame, element, symbol);
            if (axis == null || !settings.Block.HasDefinedBeams())
                return false;

            // A frame read back has its host's vectors; one stored without its own information takes them here.
            frame.CommonWallFrameInfo ??= new CommonWallFrameInfo { FrameV = frameHost.Fv };
            var segment = new VerticalFrameSegment { UID = Guid.NewGuid().ToString(), ProfileCurve = new ProfileCurve(axis) };
            new AdditionalVerticalBlockUpdater(WallFramingManager.GetFrameManager(frameHost, frame), settings, symbol).UpdateVertical(segment);
            if (segment.GetAllBeams(doc).Count == 0)
                return false;

            element.CreatedSegment = segment;
            frame.AdditionalVerticalElements.Add(element);
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            return true;
        }

        /// <summary>The frame's upright stud nearest to the place along the frame (on its left-to-right vector), moved along the frame to it; null where it has none.</summary>
        private static Line AtPoint(FramingHost frameHost, TotalFrame frame, double along)
        {
            var doc = frameHost.Document;
            var right = frameHost.Fv.LeftToRight;
            var line = frame.GetVerticalSegmentsSortedFromStart(doc).SelectMany(x => x.GetAllBeams(doc)).Select(x => x.GetLocationCurveLine())
                .Where(x => x != null && Math.Abs(x.Direction.DotProduct(frameHost.Fv.BottomToTop)) > Tolerance)
                .OrderBy(x => Math.Abs(along - x.GetEndPoint(0).DotProduct(right))).FirstOrDefault();
            return line == null ? null : Moved(line, right * (along - line.GetEndPoint(0).DotProduct(right)));
        }

        /// <summary>
        /// A ridge stud of the frame's ridge type (else the picked stud's) against the right face of the picked stud,
        /// along it from its other end to the end picked (the end at the ridge).
        /// </summary>
        public Result PromptToInsertRidgeStud()
        {
            var stud = StudSelectionManager.GetSingleStudAndEnd(_uiDoc, out var end);
            var wallAndFrames = stud == null ? null : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(stud);
            var line = stud?.GetLocationCurveLine();
            if (wallAndFrames == null || line == null)
                return Result.Cancelled;
            var frame = wallAndFrames.Frames[0];
            var frameHost = wallAndFrames.FrameHost;
            var symbol = frame.GetDefaultFrameInfo().RidgeSettings?.GetFramingSymbol(_uiDoc.Document, frame.LayerInfo?.GetCurrentLayerWidth() ?? 0) ?? Symbol(stud);
            var ridge = new AdditionalVerticalElement { ElementType = AdditionalElementType.RidgeStud, Info = new AdditionalVerticalInfo { TypeUID = symbol?.UniqueId }, StudUID = stud.UniqueId, End = end };
            return AddVertical(frameHost, frame, VerticalLine(frameHost, frame, ridge, symbol), symbol, ridge)
                ? Result.Succeeded
                : Result.Cancelled;
        }

        /// <summary>
        /// Members of the frame's stud type (else the picked element's) along the model or detail lines picked after a
        /// frame element, stored on its frame.
        /// </summary>
        public Result PromptToFrameByLines()
        {
            var wallAndFrames = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, out var picked);
            var frame = wallAndFrames?.Frames?.FirstOrDefault();
            if (frame == null)
                return Result.Cancelled;
            var lines = SelectionUtils.PromptUserToSelectInModelMultiEscape(_uiDoc, ObjectType.Element, new LineFilter(), _title);
            var symbol = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo?.GetDefaultSymbol(_uiDoc.Document, frame.LayerInfo?.GetCurrentLayerWidth() ?? 0) ?? Symbol(picked);
            if (lines.Count == 0 || symbol == null)
                return Result.Cancelled;
            foreach (var line in lines)
                AddVertical(wallAndFrames.FrameHost, frame, ((CurveElement)line).GeometryCurve as Line, symbol,
                    new AdditionalVerticalElement { ElementType = AdditionalElementType.ByLine, Info = new AdditionalVerticalInfo { TypeUID = symbol.UniqueId }, StudUID = line.UniqueId });
            return Result.Succeeded;
        }

        /// <summary>
        /// Beams from outside any frame (selected, else picked until Esc) join the frame of the frame element picked
        /// then as its additional horizontals, splitting the studs they cross.
        /// </summary>
        public Result PromptToAddExternalElementsAsHorizontalAdditional()
        {
            var filter = new NonFrameLineBasedBeamSelectionFilter();
            var beams = SelectionUtils.GetElementsFromSelection(_uiDoc, filter).ToList();
            if (beams.Count == 0)
                beams = SelectionUtils.PromptUserToSelectInModelMultiEscape(_uiDoc, ObjectType.Element, filter, Localization.GetString("globalMessageSelectExternalSplitingElements"));
            var wallAndFrames = beams.Count == 0 ? null : WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, false, false);
            var frame = wallAndFrames?.Frames?.FirstOrDefault();
            if (frame == null)
                return Result.Cancelled;
            foreach (var beam in beams.OfType<FamilyInstance>())
                AddExternalHorizontal(wallAndFrames.FrameHost, frame, beam);
            frame.PersistOn(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer);
            return Result.Succeeded;
        }

        /// <summary>
        /// The beam becomes an additional horizontal of the frame (no settings: it is not made by the frame), and each
        /// stud of the frame that it crosses (within their widths across the frame) is split into a stud below its
        /// bottom face and one above its top face.
        /// </summary>
        public static void AddExternalHorizontal(FramingHost frameHost, TotalFrame frame, FamilyInstance beam)
        {
            var line = beam.GetLocationCurveLine();
            var segment = new ProfileSegment { UID = Guid.NewGuid().ToString(), ProfileCurve = new ProfileCurve(line) };
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
            frame.AdditionalHorizontalElements.Add(new AdditionalHorizontalElement { CreatedSegment = segment });
            StudInfo.PersistOn(beam, frameHost.UniqueId, frame.LayerInfo?.Number.ToString() ?? string.Empty);
            CutStuds(frameHost, frame, beam);
        }

        /// <summary>
        /// Each stud of the frame that the beam crosses (within their widths across the frame) is split into a stud
        /// below its bottom face and one above its top face.
        /// </summary>
        public static void CutStuds(FramingHost frameHost, TotalFrame frame, FamilyInstance beam)
        {
            var line = beam.GetLocationCurveLine();
            var doc = frameHost.Document;
            var right = frameHost.Fv.LeftToRight;
            var up = frameHost.Fv.BottomToTop;
            double a = line.GetEndPoint(0).DotProduct(right), b = line.GetEndPoint(1).DotProduct(right);
            var half = FramingBeamUtils.GetH(Symbol(beam)) / 2;
            foreach (var stud in frame.GetVerticalSegmentsSortedFromStart(doc))
            {
                foreach (var beamOfStud in stud.GetAllBeams(doc).ToList())
                {
                    var studLine = beamOfStud.GetLocationCurveLine();
                    var x = studLine?.GetEndPoint(0).DotProduct(right) ?? double.NaN;
                    if (studLine == null || Math.Abs(studLine.Direction.DotProduct(up)) < Tolerance || x <= Math.Min(a, b) + Tolerance || x >= Math.Max(a, b) - Tolerance
                        || Math.Abs((studLine.GetEndPoint(0) - line.GetEndPoint(0)).DotProduct(frameHost.Fv.Normal)) >
                        (FramingBeamUtils.GetB(Symbol(beam)) + FramingBeamUtils.GetB(Symbol(beamOfStud))) / 2 + Tolerance)
                        continue;
                    var height = line.Evaluate((x - a) / (b - a), true).DotProduct(up);
                    double low = Low(studLine, up), high = High(studLine, up);
                    if (height - half <= low + Tolerance || height + half >= high - Tolerance)
                        continue;
                    var foot = studLine.GetEndPoint(0).DotProduct(up) < studLine.GetEndPoint(1).DotProduct(up) ? studLine.GetEndPoint(0) : studLine.GetEndPoint(1);
                    ((LocationCurve)beamOfStud.Location).Curve = Line.CreateBound(foot, foot + up * (height - half - low));
                    AddBeam(stud.ProfileCurve, frameHost, frame, Line.CreateBound(foot + up * (height + half - low), foot + up * (high - low)), Symbol(beamOfStud));
                }
            }
        }

        /// <summary>
        /// Beams joined to frames as additional horizontals, picked until Esc, are taken off their frames: kept in the
        /// model as free beams, or deleted from it with <paramref name="deleteFromModel"/>.
        /// </summary>
        public Result PromptToRemoveExternalElementsAsHorizontalAdditional(bool deleteFromModel)
        {
            var removed = false;
            foreach (var beam in SelectionUtils.PromptUserToSelectInModelMultiEscape(_uiDoc, ObjectType.Element, new ExternalHorizontalAdditionalFilter(),
                         Localization.GetString("globalMessageSelectExternalElement")))
            {
                var frameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(beam);
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(beam, frameHost);
                frame.AdditionalHorizontalElements.Remove(frame.FindAdditionalHorizontalByBeamUid(beam.UniqueId));
                frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                if (deleteFromModel)
                    _uiDoc.Document.Delete(beam.Id);
                else
                    StudInfo.PersistOn(beam, string.Empty, string.Empty);
                removed = true;
            }

            return removed ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// The picked additional element (all the beams of its row or line), brace group (all its beams) or element
        /// copied into a frame is deleted, with its record on the frame.
        /// </summary>
        public Result PromptToDeleteAdditionalElementOrBraceOrCopiedElement()
        {
            var picked = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, new AdditionalOrBraceOrCopiedFilter(),
                Localization.GetString("messageSelectStudInAdditional"), true);
            if (picked == null)
                return Result.Cancelled;
            var doc = _uiDoc.Document;
            var frameHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(picked);
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(picked, frameHost);
            var horizontal = frame.FindAdditionalHorizontalByBeamUid(picked.UniqueId);
            var vertical = frame.FindAdditionalVerticalByBeamUid(picked.UniqueId);
            var brace = FindBraceGroup(frame, picked);
            List<ElementId> ids;
            if (horizontal != null || vertical != null)
            {
                ids = (horizontal?.CreatedSegment ?? (IProfileCurve)vertical.CreatedSegment).ProfileCurve.GetAllBeams(doc, true).Select(x => x.Id).ToList();
                frame.AdditionalHorizontalElements.Remove(horizontal);
                frame.AdditionalVerticalElements.Remove(vertical);
            }
            else if (brace != null)
            {
                ids = brace.GetAllBeams(doc).Select(x => x.Id).ToList();
                frame.BracingGroupManager.Groups.Remove(brace);
            }
            else
            {
                ids = new List<ElementId> { picked.Id };
                frame.ExternalAdditionalFrameElements.CopiedFrameElements.Remove(picked);
            }

            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            doc.Delete(ids);
            return Result.Succeeded;
        }

        private static Bracing.BraceGroups.BraceGroup FindBraceGroup(TotalFrame frame, Element beam) =>
            frame.BracingGroupManager?.Groups?.FirstOrDefault(x => x.GetAllBeams(beam.Document).Any(b => b.Id == beam.Id));

        private static bool AddVertical(FramingHost frameHost, TotalFrame frame, Line line, FamilySymbol symbol, AdditionalVerticalElement element)
        {
            if (symbol == null || line == null)
                return false;
            element.CreatedSegment = new VerticalFrameSegment { UID = Guid.NewGuid().ToString(), ProfileCurve = new ProfileCurve(line) };
            AddBeam(element.CreatedSegment.ProfileCurve, frameHost, frame, line, symbol);
            frame.AdditionalVerticalElements.Add(element);
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            return true;
        }

        /// <summary>A frame element of the symbol along the line, marked as the frame's, held by the curve.</summary>
        private static void AddBeam(ProfileCurve curve, FramingHost frameHost, TotalFrame frame, Line line, FamilySymbol symbol)
        {
            var doc = frameHost.Document;
            if (!symbol.IsActive)
                symbol.Activate();
            var beam = doc.Create.NewFamilyInstance(line, symbol, doc.GetElement(frameHost.DirectFrameHost.LevelId) as Level, StructuralType.Beam);
            StudInfo.PersistOn(beam, frameHost.UniqueId, frame.LayerInfo?.Number.ToString() ?? string.Empty);
            curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
        }

        private static FamilySymbol Symbol(Element element) => element?.Document.GetElement(element.GetTypeId()) as FamilySymbol;

        private static Line Moved(Line line, XYZ by) => Line.CreateBound(line.GetEndPoint(0) + by, line.GetEndPoint(1) + by);

        private static double Low(Line line, XYZ up) => Math.Min(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up));

        private static double High(Line line, XYZ up) => Math.Max(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up));

        // the dialogs (WPF) in methods of their own: the picks above run without loading them
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowHorizontalSettings(AdditionalElementCreateData data, TotalFrame frame, Document doc, string title) =>
            MainWindow.ShowToModify(doc, frame, title, (window, beamCache) => window.Init(data, frame, doc, beamCache), () => { }) == Result.Succeeded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowVerticalSettings(AdditionalVerticalInfo info, TotalFrame frame, Document doc, string title, AdditionalElementType elementType) =>
            MainWindow.ShowToModify(doc, frame, title, (window, beamCache) => window.Init(info, frame, doc, beamCache, elementType), () => { }) == Result.Succeeded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowBlockSettings(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, string title)
        {
            AdditionalVerticalBlockVm settingsVm = null;
            return MainWindow.ShowToModify(doc, frame, title, (window, beamCache) => settingsVm = window.Init(settings, frame, doc, beamCache, title), () =>
            {
                settingsVm.UpdateCustomJoinParameters();
                settings.Block = settingsVm.CustomConnection;
            }) == Result.Succeeded;
        }

        /// <summary>Allows a model or detail line that is straight.</summary>
        private class LineFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem) => (elem as CurveElement)?.GeometryCurve is Line;

            public bool AllowReference(Reference reference, XYZ position) => true;
        }

        /// <summary>Allows a beam from outside its frame that the frame holds as an additional horizontal.</summary>
        private class ExternalHorizontalAdditionalFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem) =>
                ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem)?.FindAdditionalHorizontalByBeamUid(elem.UniqueId) is { CreateData: null };

            public bool AllowReference(Reference reference, XYZ position) => true;
        }

        /// <summary>Allows an additional element of its frame, a beam of one of its brace groups, or an element copied into it.</summary>
        private class AdditionalOrBraceOrCopiedFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
                return frame != null && (frame.FindAdditionalHorizontalByBeamUid(elem.UniqueId) != null || frame.FindAdditionalVerticalByBeamUid(elem.UniqueId) != null
                    || FindBraceGroup(frame, elem) != null || frame.ExternalAdditionalFrameElements?.CopiedFrameElements?.Contains(elem) == true);
            }

            public bool AllowReference(Reference reference, XYZ position) => true;
        }
    }
}
