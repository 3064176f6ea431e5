using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    /// <summary>
    /// Where along a frame element a face-based detail goes.
    /// </summary>
    public enum OriginPointType
    {
        StartPoint,
        EndPoint,
        StartAndEndPoint,
        StartEndPointCloserToPickedPoint,
        PickedPointOnFace,
    }

    public static class OriginPointTypeUtils
    {
        /// <summary>The origin is a point picked on the face, not a point of the element's ends.</summary>
        public static bool IsOnPointOnFace(OriginPointType type) => type == OriginPointType.PickedPointOnFace;

        public static string GetCaption(OriginPointType type) => FramingLocalizationUtils.GetString("globalCaption" + type);
    }
}
