// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A reference to an element, or to a face, edge, curve, plane or point of its geometry (the element's
    /// geometry and reference planes make those with the geometry object).
    /// </summary>
    public class Reference
    {
        internal Reference(Element element, GeometryObject geometryObject) : this(element)
        {
            GeometryObject = geometryObject;
        }

        public ElementId LinkedElementId { get; private set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: the geometry the reference stands for, null for a whole element.</summary>
        public GeometryObject GeometryObject { get; }

        /// <summary>The element's unique id, then the geometry object's identity within this run.</summary>
        public string ConvertToStableRepresentation(Document document)
        {
            var uniqueId = document.GetElement(ElementId)?.UniqueId;
            return GeometryObject == null ? uniqueId : uniqueId + ":" + RuntimeHelpers.GetHashCode(GeometryObject);
        }

        /// <summary>The same reference seen through a link instance: the instance is the element, this one the linked element.</summary>
        public Reference CreateLinkReference(RevitLinkInstance linkInstance) =>
            new Reference(linkInstance, GeometryObject) { LinkedElementId = ElementId, GlobalPoint = GlobalPoint };

        /// <summary>A point of the referenced geometry, or null when it carries none.</summary>
        internal XYZ GetPoint()
        {
            switch (GeometryObject)
            {
                case PlanarFace face: return face.Origin;
                case Plane plane: return plane.Origin;
                case Edge edge: return edge.Evaluate(0);
                case Line line: return line.Origin;
                case Curve curve: return curve.GetEndPoint(0);
                case Point point: return point.Coord;
                default: return GlobalPoint;
            }
        }

        public Reference(Element element) { ElementId = element.Id; }

        public ElementId ElementId { get; }

        /// <summary>The point clicked, where the pick gave one (stand-in: set by the pick).</summary>
        public XYZ GlobalPoint { get; set; }

        /// <summary>True where both stand for the same element (through the same link) and the same geometry.</summary>
        public bool EqualTo(Reference other) =>
            other != null && ElementId == other.ElementId && LinkedElementId == other.LinkedElementId && ReferenceEquals(GeometryObject, other.GeometryObject);
    }
}
