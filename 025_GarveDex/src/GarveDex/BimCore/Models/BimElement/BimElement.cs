/*
 * Wraps a Revit element with a flag marking it as linked; UID reads the element's unique id on
 * each access and gives null without an element.
 */
using Autodesk.Revit.DB;

namespace GarveDex.BimCore.Models.BimElement
{
    /// <inheritdoc cref="IBimElement"/>
    public class BimElement : IBimElement
    {
        public BimElement(Element element, bool isLinkedElement = false)
        {
            E = element;
            IsLinkedElement = isLinkedElement;
        }

        public Element E { get; }

        public string UID => E?.UniqueId;

        public bool IsLinkedElement { get; }
    }
}
