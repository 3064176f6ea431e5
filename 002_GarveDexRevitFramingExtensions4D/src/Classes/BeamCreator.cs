using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// Creates the frame's beams and writes the framing parameters that they carry.
    /// </summary>
    public static class BeamCreator
    {
        public const string BuildInPlaceParameterName = "Build In Place";
        public const string LinkToConnectedWallParameterName = "Link To Connected Wall";

        public static void SetBuildInPlace(Element beam, bool buildInPlace)
        {
            FramingParameterUtils.SetParameterValue(beam, BuildInPlaceParameterName, buildInPlace);
        }

        public static void SetLinkToConnectedWall(Element beam, bool linkToConnectedWall)
        {
            FramingParameterUtils.SetParameterValue(beam, LinkToConnectedWallParameterName, linkToConnectedWall);
        }

        /// <summary>
        /// True for an element that SetBuildInPlace marked to be built in place.
        /// </summary>
        public static bool IsBuildInPlace(Element element)
        {
            return element.LookupParameter(BuildInPlaceParameterName)?.AsInteger() == 1;
        }

        /// <summary>
        /// True for a beam that the user pinned: an update leaves it where it stands.
        /// </summary>
        public static bool IsBeamLocked(FamilyInstance beam)
        {
            return beam?.Pinned == true;
        }
    }
}
