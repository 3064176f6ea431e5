using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ElementCategoryFilter = GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.TrimExtend
{
    /// <summary>
    /// Trims or extends the end of a picked beam, the end nearest the pick, to a picked face's plane or to a picked element.
    /// </summary>
    public static class TrimExtendService
    {
        private static readonly IElementNeaerPointDetector Detector = new ElementNeaerPointDetector();

        /// <summary>
        /// The picked beam's end nearest the pick goes to the plane of the face picked next; Cancelled where a pick is
        /// cancelled or the face is not flat.
        /// </summary>
        public static Result PromptToTrimToFace(UIDocument uiDoc, string message)
        {
            try
            {
                var beamPick = PickBeam(uiDoc, message);
                var facePick = uiDoc.Selection.PickObject(ObjectType.Face, message);
                var face = uiDoc.Document.GetElement(facePick)?.GetGeometryObjectFromReference(facePick) as PlanarFace;
                return face == null
                    ? Result.Cancelled
                    : MoveEnd(uiDoc.Document, beamPick, facePick.ElementId, Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin));
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
        }

        /// <summary>
        /// The picked beam's end nearest the pick goes to where its axis meets the nearer face of the element picked next
        /// (the first face that the axis meets from the beam's other end on); Failed where the axis meets none.
        /// </summary>
        public static Result PromptToTrimExtendElement(UIDocument uiDoc, string message)
        {
            try
            {
                var beamPick = PickBeam(uiDoc, message);
                var target = uiDoc.Document.GetElement(uiDoc.Selection.PickObject(ObjectType.Element,
                    new ElementCategoryFilter(new BuiltInCategory[0], true, e => e.Id != beamPick.ElementId && SolidUtilities.GetSolids(e, false).Any()), message));
                return MoveEnd(uiDoc.Document, beamPick, target.Id, (line, end) =>
                {
                    var kept = line.GetEndPoint(1 - end);
                    var direction = (line.GetEndPoint(end) - kept).Normalize();
                    return SolidUtilities.GetSolids(target, false).SelectMany(s => s.Faces.OfType<PlanarFace>())
                        .Select(f => new { Face = f, Plane = Plane.CreateByNormalAndOrigin(f.FaceNormal, f.Origin) })
                        .Select(f => new { f.Face, f.Plane, At = IntersectionUtils.LinePlaneIntersection(f.Plane, kept, line.GetEndPoint(end)) })
                        .Where(p => p.At != null && (p.At - kept).DotProduct(direction) > 1.0e-6 && p.Face.Project(p.At)?.Distance < 1.0e-6)
                        .OrderBy(p => (p.At - kept).DotProduct(direction))
                        .Select(p => p.Plane).FirstOrDefault();
                });
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
        }

        private static Reference PickBeam(UIDocument uiDoc, string message) =>
            uiDoc.Selection.PickObject(ObjectType.Element,
                new ElementCategoryFilter(new[] { BuiltInCategory.OST_StructuralFraming }, false, e => e is FamilyInstance && (e.Location as LocationCurve)?.Curve is Line), message);

        private static Result MoveEnd(Document doc, Reference beamPick, ElementId target, Plane plane) => MoveEnd(doc, beamPick, target, (line, end) => plane);

        // The framing at the pick (the picked beam where the detector finds none) has its end nearest the pick moved
        // along its axis to the plane that the target gives.
        private static Result MoveEnd(Document doc, Reference beamPick, ElementId target, System.Func<Line, int, Plane> targetPlane)
        {
            var beam = Detector.GetElementsNearEnd(beamPick.GlobalPoint, doc, target).FirstOrDefault() ?? doc.GetElement(beamPick);
            var location = (LocationCurve)beam.Location;
            var line = (Line)location.Curve;
            var pick = beamPick.GlobalPoint ?? line.GetEndPoint(1);
            var end = line.GetEndPoint(0).DistanceTo(pick) < line.GetEndPoint(1).DistanceTo(pick) ? 0 : 1;
            var plane = targetPlane(line, end);
            var at = plane == null ? null : IntersectionUtils.LinePlaneIntersection(plane, line.GetEndPoint(0), line.GetEndPoint(1));
            if (at == null || at.IsAlmostEqualTo(line.GetEndPoint(1 - end)))
            {
                return Result.Failed;
            }

            location.Curve = end == 0 ? Line.CreateBound(at, line.GetEndPoint(1)) : Line.CreateBound(line.GetEndPoint(0), at);
            return Result.Succeeded;
        }
    }
}
