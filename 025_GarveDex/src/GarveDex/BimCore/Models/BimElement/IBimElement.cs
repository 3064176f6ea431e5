using Autodesk.Revit.DB;

namespace GarveDex.BimCore.Models.BimElement
{
    /// <summary>
    /// An element of the model as the BIM views list it.
    /// </summary>
    public interface IBimElement
    {
        Element E { get; }

        /// <summary>The element's unique id.</summary>
        string UID { get; }

        /// <summary>The element is in a linked model, not in the one open.</summary>
        bool IsLinkedElement { get; }
    }
}
