using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// Element information handed to the host searches (<see cref="HostUtils.GetHostedElements(Element, System.Func{Element, Element}, bool)"/>).
    /// </summary>
    public static class ElementInfoCS
    {
        /// <summary>
        /// The element that hosts the element (an opening's or a family instance's host); null where it has none.
        /// </summary>
        public static Element GetHostElement(this Element element)
        {
            return HostUtils.GetHost(element);
        }
    }
}
