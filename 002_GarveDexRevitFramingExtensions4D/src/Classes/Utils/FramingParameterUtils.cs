using Autodesk.Revit.DB;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The parameters that the framing writes on its elements.
    /// </summary>
    public static class FramingParameterUtils
    {
        public static bool SetParameterValue(Element element, string name, object value)
        {
            return element.SetParameterValue(name, value);
        }
    }
}
