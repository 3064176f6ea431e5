using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.SolidUtils;

namespace GarveDex.Geometry
{
    public static partial class SolidUtilities
    {
        public static List<Face> GetSolidFaces(Solid solid)
        {
            return solid.Faces.Cast<Face>().ToList();
        }

        /// <summary>
        /// The union of the solids; a solid that can't be joined is passed over.
        /// </summary>
        public static Solid JoinSolids(List<Solid> solids)
        {
            var result = solids.FirstOrDefault();
            foreach (var solid in solids.Skip(1))
            {
                try
                {
                    result = BooleanOperationsUtils.ExecuteBooleanOperation(result, solid, BooleanOperationsType.Union);
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// The element's solids with faces, placed in the model; none for a door when <paramref name="isToSkipDoors"/>.
        /// </summary>
        public static List<Solid> GetSolids(Element element, bool isToSkipDoors)
        {
            if (isToSkipDoors && element.Category?.Id.Value == (long)BuiltInCategory.OST_Doors)
            {
                return new List<Solid>();
            }

            return GetSolids(element.get_Geometry(new Options()));
        }

        public static List<Solid> GetSolids(GeometryElement geometryElement)
        {
            return GetSolidsAndTransforms(geometryElement)
                .Select(x => x.T.IsIdentity ? x.Solid : Autodesk.Revit.DB.SolidUtils.CreateTransformed(x.Solid, x.T))
                .ToList();
        }

        /// <summary>
        /// The element's solids with faces, each with the transform of the instance it comes from (identity for its own).
        /// </summary>
        public static List<SolidAndTransform> GetSolidsAndTransforms(Element element, Options opt = null)
        {
            return GetSolidsAndTransforms(element.get_Geometry(opt ?? new Options()));
        }

        private static List<SolidAndTransform> GetSolidsAndTransforms(GeometryElement geometryElement)
        {
            var result = new List<SolidAndTransform>();
            if (geometryElement == null)
            {
                return result;
            }

            foreach (var geometryObject in geometryElement)
            {
                if (geometryObject is Solid solid && solid.Faces.Size > 0)
                {
                    result.Add(new SolidAndTransform(solid, Transform.Identity));
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    result.AddRange(GetSolidsAndTransforms(instance.GetSymbolGeometry())
                        .Select(x => new SolidAndTransform(x.Solid, instance.Transform.Multiply(x.T))));
                }
            }

            return result;
        }

        /// <summary>
        /// The element's solids with volume, moved by <paramref name="tr"/> where it is given.
        /// </summary>
        public static List<Solid> GetVisibleNotEmptySolids(Element e, Transform tr)
        {
            return GetSolids(e, false)
                .Where(s => s.Volume > 0)
                .Select(s => tr == null || tr.IsIdentity ? s : Autodesk.Revit.DB.SolidUtils.CreateTransformed(s, tr))
                .ToList();
        }

        /// <summary>
        /// The middle of the box around the solids of all the elements; null where they have none.
        /// </summary>
        public static XYZ ComputeCenterBySolids(List<Element> elements)
        {
            var boxes = elements.SelectMany(e => GetSolids(e, false)).Select(s => s.GetBoundingBox()).ToList();
            if (boxes.Count == 0)
            {
                return null;
            }

            var min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z));
            var max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z));
            return PointUtils.GetMiddlePoint(min, max);
        }

        /// <summary>
        /// The pieces of the curve inside the solid.
        /// </summary>
        public static List<Curve> ClipBySolid(Solid solid, Curve curve)
        {
            var options = new SolidCurveIntersectionOptions { ResultType = SolidCurveIntersectionMode.CurveSegmentsInside };
            return solid.IntersectWithCurve(curve, options).ToList();
        }

        /// <summary>
        /// Whether the element is coped or cut by other solids.
        /// </summary>
        public static bool IsElementCutted(Element element)
        {
            var copings = (element as FamilyInstance)?.GetCopingIds();
            var cuttingSolids = SolidSolidCutUtils.GetCuttingSolids(element);
            return copings?.Count > 0 || cuttingSolids?.Count > 0;
        }

        /// <summary>
        /// A cylinder of the radius whose base circle is centred on <paramref name="start"/> in the plane, extruded
        /// <paramref name="length"/> along the plane's normal.
        /// </summary>
        public static Solid CreateCylinder(XYZ start, Plane plane, double radius, double length)
        {
            var loop = new CurveLoop();
            loop.Append(Arc.Create(start, radius, 0, System.Math.PI, plane.XVec, plane.YVec));
            loop.Append(Arc.Create(start, radius, System.Math.PI, 2 * System.Math.PI, plane.XVec, plane.YVec));
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, plane.Normal, length);
        }
    }
}
