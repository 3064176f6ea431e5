using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// Beams: structural framing placed as beams, with their section sizes (the b and h parameters).
    /// </summary>
    public static class BeamUtils
    {
        public static bool isBeam(this FamilyInstance instance)
        {
            return instance != null && instance.StructuralType == StructuralType.Beam;
        }

        /// <summary>
        /// Width of the section ("b", or "bf" of a steel section), of the instance or its type; 0 without.
        /// </summary>
        public static double GetBeamB(this Element beam)
        {
            return GetSize(beam, "b", "bf");
        }

        /// <summary>
        /// Height of the section ("h", or "d" of a steel section), of the instance or its type; 0 without.
        /// </summary>
        public static double GetBeamH(this Element beam)
        {
            return GetSize(beam, "h", "d");
        }

        private static double GetSize(Element beam, params string[] names)
        {
            var value = beam.GetValue(names) ?? beam.Document.GetElement(beam.GetTypeId())?.GetValue(names);
            return value == null ? 0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// True while the section lies as drawn (its width across, seen from above); false when it is
        /// turned on its side, so that its height lies across.
        /// </summary>
        public static bool GetBeamTransformedWay(this FamilyInstance beam)
        {
            var transform = beam.GetTransform();
            return Math.Abs(transform.BasisY.Z) <= Math.Abs(transform.BasisZ.Z);
        }

        /// <summary>
        /// The size of the section across the beam, seen from above.
        /// </summary>
        public static double GetBeamBTransformed(this FamilyInstance beam)
        {
            return beam.GetBeamTransformedWay() ? beam.GetBeamB() : beam.GetBeamH();
        }

        /// <summary>
        /// Angle between the location lines of the two beams, from 0 to pi.
        /// </summary>
        public static double Angle(this FamilyInstance beam, FamilyInstance other)
        {
            return LocationUtils.GetLocationCurveLine(beam).Direction.AngleTo(LocationUtils.GetLocationCurveLine(other).Direction);
        }

        /// <summary>
        /// Angle between the beam's location line and the plane, from 0 to pi/2.
        /// </summary>
        public static double GetAngleWithPlain(this FamilyInstance beam, Plane plane)
        {
            return Math.Asin(Math.Min(1, Math.Abs(LocationUtils.GetLocationCurveLine(beam).Direction.DotProduct(plane.Normal))));
        }

        /// <summary>
        /// Whether the void of cutting can cut the beam.
        /// </summary>
        public static bool CantCutVoids(this FamilyInstance beam, FamilyInstance cutting)
        {
            return InstanceVoidCutUtils.CanBeCutWithVoid(beam);
        }

        /// <summary>
        /// Whether the solid of cutting can cut the beam.
        /// </summary>
        public static bool CantCutSolids(this FamilyInstance beam, FamilyInstance cutting)
        {
            return SolidSolidCutUtils.CanElementCutElement(cutting, beam, out _);
        }

        /// <summary>
        /// The edges of the beam's solids that run along it.
        /// </summary>
        public static List<Line> GetBeamEdges(Autodesk.Revit.Creation.Application application, FamilyInstance beam)
        {
            var direction = LocationUtils.GetLocationCurveLine(beam).Direction;
            return GetSolids(beam).SelectMany(s => s.Edges.Cast<Edge>()).Select(e => e.AsCurve() as Line)
                .Where(l => l != null && l.Direction.CrossProduct(direction).IsZeroLength()).ToList();
        }

        /// <summary>
        /// Whether the line passes through a solid of the instance.
        /// </summary>
        public static bool FindIntersection(Autodesk.Revit.Creation.Application application, Line line, FamilyInstance instance)
        {
            return GetSolids(instance).Any(s => s.IntersectWithCurve(line, new SolidCurveIntersectionOptions()).SegmentCount > 0);
        }

        private static IEnumerable<Solid> GetSolids(Element element)
        {
            return element.get_Geometry(new Options())?.OfType<Solid>() ?? Enumerable.Empty<Solid>();
        }
    }
}
