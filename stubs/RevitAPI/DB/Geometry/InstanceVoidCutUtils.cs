// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Cuts of elements by the voids of family instances. The stand-in records the cuts in the document; it shapes no geometry.</summary>
    public static partial class InstanceVoidCutUtils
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
    }
}
