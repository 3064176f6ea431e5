using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.ElementUtils
{
    public static partial class RebarUtils
    {
        /// <summary>
        /// The element the rebar is hosted by; none where its host is not in the document.
        /// </summary>
        public static Element GetHost(Rebar rebar)
        {
            return rebar?.Document?.GetElement(rebar.GetHostId());
        }
    }
}
