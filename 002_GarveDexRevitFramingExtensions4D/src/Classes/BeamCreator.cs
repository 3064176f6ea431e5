using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// Creates the frame's beams and writes the framing parameters that they carry.
    /// </summary>
    public static partial class BeamCreator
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
    }
}
