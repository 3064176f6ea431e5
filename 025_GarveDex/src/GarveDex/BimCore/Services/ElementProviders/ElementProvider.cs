/*
 * Narrows QuickProvider to Revit element types; the constructor only hands its element to the
 * base.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Implementations;

namespace GarveDex.BimCore.Services.ElementProviders
{
    /// <summary>Provides the element it was given.</summary>
    public class ElementProvider<T> : QuickProvider<T> where T : Element
    {
        public ElementProvider(T element) : base(element)
        {
        }
    }
}
