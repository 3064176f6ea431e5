using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    public static partial class BeamCreator
    {
        /// <summary>
        /// True for an element that SetBuildInPlace marked to be built in place.
        /// </summary>
        public static bool IsBuildInPlace(Element element)
        {
            return element.LookupParameter(BuildInPlaceParameterName)?.AsInteger() == 1;
        }
    }
}
