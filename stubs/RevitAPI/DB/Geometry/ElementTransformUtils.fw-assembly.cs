// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static partial class ElementTransformUtils
    {
        /// <summary>Copying elements between documents is Revit's work: the stand-in copies none.</summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument,
            Transform transform, CopyPasteOptions options) => new List<ElementId>();
    }

    /// <summary>How copying between documents treats types of the same name.</summary>
    public class CopyPasteOptions
    {
    }
}
