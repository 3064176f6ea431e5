using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class VolumeUtils
    {
        /// <summary>
        /// The volume of the elements' solids together.
        /// </summary>
        public static double CalculateElementsVolume<T>(List<T> elements) where T : Element
        {
            return elements.Sum(e => e.GetVolume());
        }
    }
}
