/*
 * Declares one lookup that returns the Revit elements near a point in a document, leaving out the
 * element whose id is passed.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public interface IElementNeaerPointDetector
    {
        IEnumerable<Element> GetElementsNearEnd(XYZ location , Document doc , ElementId exclude);
    }
}
