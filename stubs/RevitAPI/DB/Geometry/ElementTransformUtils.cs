// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Moves and rotates elements: the stand-in moves the element's location (its point or its curve).</summary>
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation) =>
            Place(document.GetElement(elementId), Transform.CreateTranslation(translation));

        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle) =>
            Place(document.GetElement(elementId), Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));

        /// <summary>Copies of the elements, moved by the translation.</summary>
        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation) =>
            CopyElements(document, elementsToCopy, document, Transform.CreateTranslation(translation), null);

        private static void Place(Element element, Transform transform)
        {
            if (element?.Location is LocationPoint point)
                point.Point = transform.OfPoint(point.Point);
            else if (element?.Location is LocationCurve curve)
                curve.Curve = curve.Curve.CreateTransformed(transform);
            else if (element is View view)
                view.Move(transform);
        }

        /// <summary>Copies of the source document's elements, placed by the transform, added to the destination document.</summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument,
            Transform transform, CopyPasteOptions options) =>
            elementsToCopy.Select(sourceDocument.GetElement).Where(e => e != null).ToList()
                .Select(e => destinationDocument.New(e.CopyWith(transform ?? Transform.Identity)).Id).ToList();
    }
}
