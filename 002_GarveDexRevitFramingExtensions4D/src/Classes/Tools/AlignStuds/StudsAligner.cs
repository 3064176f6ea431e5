using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using ElementCategoryFilter = GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Tools.AlignStuds
{
    /// <summary>
    /// Moves studs of a frame along it so that they line up with a reference: another stud, an element outside the
    /// frame or a point picked on a face. Each move is kept as the stud's move setting (MoveStudService), so the
    /// frame's update keeps it.
    /// </summary>
    public class StudsAligner
    {
        private readonly UIDocument _uiDoc;
        private readonly VerticalJoistOrStudLineSelectionFilter _studFilter;

        public StudsAligner(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _studFilter = new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document);
        }

        /// <summary>
        /// A picked stud is the reference; the studs of its frame picked next (until Esc) move each to the nearest
        /// place at a whole number of the frame's spacings from it.
        /// </summary>
        public Result AlignBySelectedStud()
        {
            if (!(PickStud(null, out _) is { } reference))
                return Result.Cancelled;
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(reference);
            var spacing = frame?.CommonWallFrameInfo?.Spacing ?? 0;
            var moved = 0;
            while (PickStud(new StudInNeededFrameSelectionFilter(frame, _studFilter), out _) is { } stud)
            {
                if (stud.Id == reference.Id)
                    continue;
                var distance = Along(stud, PointOf(reference, null)) - Along(stud, PointOf(stud, null));
                if (spacing > 0)
                    distance -= Math.Round(distance / spacing) * spacing;
                moved += Move(stud, distance) ? 1 : 0;
            }
            return moved == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>A picked stud moves onto the line of a stud of another frame picked next.</summary>
        public Result AlignByExternalStud()
        {
            if (!(PickStud(null, out _) is { } stud))
                return Result.Cancelled;
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud);
            var external = PickStud(new ElementCategoryFilter(new BuiltInCategory[0], true, e => _studFilter.AllowElement(e) && !frame.IsFrameOf(e)), out _);
            return MoveTo(stud, null, external, null);
        }

        /// <summary>A stud picked after two elements outside its frame moves to the middle between their lines.</summary>
        public Result AlignByTwoExternal()
        {
            var first = PickExternal(null, out _);
            var second = first == null ? null : PickExternal(null, out _);
            if (second == null || !(PickStud(null, out _) is { } stud))
                return Result.Cancelled;
            var distance = (Along(stud, PointOf(first, PointOf(stud, null))) + Along(stud, PointOf(second, PointOf(stud, null)))) / 2 - Along(stud, PointOf(stud, null));
            return Move(stud, distance) ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// A point picked on the face of an element outside the frame, then a point picked on a stud's face: the stud
        /// moves so that its face passes through the first point.
        /// </summary>
        public Result AlignByExternalFaceAndStudFace()
        {
            var external = PickExternal(null, out var externalPoint);
            if (external == null || !(PickStud(null, out var studPoint) is { } stud) || ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud).IsFrameOf(external))
                return Result.Cancelled;
            return MoveTo(stud, studPoint, external, externalPoint);
        }

        /// <summary>A point picked on a stud's face, then a point on a face of any other element: the stud moves so that its face meets the other.</summary>
        public Result AlignByTwoFaces()
        {
            if (!(PickStud(null, out var studPoint) is { } stud))
                return Result.Cancelled;
            var other = PickExternal(e => e.Id != stud.Id, out var otherPoint);
            return MoveTo(stud, studPoint, other, otherPoint);
        }

        private Result MoveTo(FamilyInstance stud, XYZ studPoint, Element reference, XYZ referencePoint)
        {
            if (reference == null || studPoint == null && referencePoint == null && PointOf(reference, null) == null)
                return Result.Cancelled;
            var distance = Along(stud, referencePoint ?? PointOf(reference, PointOf(stud, null))) - Along(stud, studPoint ?? PointOf(stud, null));
            return Move(stud, distance) ? Result.Succeeded : Result.Cancelled;
        }

        private static bool Move(FamilyInstance stud, double distance) =>
            MoveStudService.ChangeStud(stud, fb => MoveStudService.GetMoveDistance(fb) + distance);

        /// <summary>Where the point lies along the stud's frame, left to right (its host's direction).</summary>
        private static double Along(FamilyInstance stud, XYZ point)
        {
            return point.DotProduct(ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud).Fv.LeftToRight);
        }

        /// <summary>The element's location point, or the point of its line nearest to <paramref name="near"/> (its start where none is given).</summary>
        private static XYZ PointOf(Element element, XYZ near)
        {
            switch (element?.Location)
            {
                case LocationPoint point: return point.Point;
                case LocationCurve curve: return near == null ? curve.Curve.GetEndPoint(0) : curve.Curve.Project(near).XYZPoint;
                default: return null;
            }
        }

        private FamilyInstance PickStud(ISelectionFilter filter, out XYZ point) =>
            SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter ?? _studFilter,
                FramingLocalizationUtils.GetString("messageSelectStud"), out point, true) as FamilyInstance;

        private Element PickExternal(Func<Element, bool> condition, out XYZ point) =>
            SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element,
                new ElementCategoryFilter(new BuiltInCategory[0], true, e => e.Location != null && (condition?.Invoke(e) ?? true)),
                FramingLocalizationUtils.GetString("messageSelectElement"), out point, true);
    }
}
