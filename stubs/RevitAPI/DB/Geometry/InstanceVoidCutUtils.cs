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
    }
}
