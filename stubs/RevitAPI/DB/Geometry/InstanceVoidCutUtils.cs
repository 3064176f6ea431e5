// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Cuts of elements by the voids of family instances. The stand-in records the cuts in the document; it shapes no geometry.</summary>
    public static class InstanceVoidCutUtils
    {
        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            if (element.Id == cuttingInstance.Id || !CanBeCutWithVoid(element) || !(cuttingInstance is FamilyInstance))
                throw new ArgumentException("The element cannot be cut by the instance.");
            var cut = (element, cuttingInstance);
            if (document.VoidCuts.Contains(cut))
                return;
            document.VoidCuts.Add(cut);
            element.Changed(() => document.VoidCuts.Remove(cut));
        }

        /// <summary>Whether the element is an instance whose void cuts elements of its document.</summary>
        public static bool IsVoidInstanceCuttingElement(Element element) =>
            element is FamilyInstance && element.Document != null && element.Document.VoidCuts.Any(cut => cut.Cutting.Id == element.Id);

        /// <summary>Stand-in: family instances can be cut by voids, as they take part in solid cuts.</summary>
        public static bool CanBeCutWithVoid(Element element) => element is FamilyInstance;

        public static bool InstanceVoidCutExists(Element element, Element cuttingInstance) =>
            element.Document.VoidCuts.Any(cut => cut.Cut.Id == element.Id && cut.Cutting.Id == cuttingInstance.Id);

        public static System.Collections.Generic.ICollection<ElementId> GetCuttingVoidInstances(Element element) =>
            element.Document.VoidCuts.Where(cut => cut.Cut.Id == element.Id).Select(cut => cut.Cutting.Id).ToList();

        public static void RemoveInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            foreach (var cut in document.VoidCuts.Where(c => c.Cut.Id == element.Id && c.Cutting.Id == cuttingInstance.Id).ToArray())
            {
                document.VoidCuts.Remove(cut);
                cut.Cut.Changed(() => document.VoidCuts.Add(cut));
            }
        }
    }
}
