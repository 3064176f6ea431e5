using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The top plates of a frame.
    /// </summary>
    public static class TopPlateUpdater
    {
        /// <summary>
        /// True where the plates on the segment turn onto the plane of the host's face that the segment lies on:
        /// the frame follows its layer's profile, its tool settings rotate plates by the host's face, and the
        /// segment knows that face.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            var tools = frame?.CommonWallFrameInfo?.ToolsSettings;
            return segment?.CurveFacePlane != null && tools != null && tools.FrameLayersByCurrentLayerProfile
                   && tools.RotatePlateByHostFace == TopBottomPlateOnFacePlaneRotation.RotateByHostFace;
        }
    }

    /// <summary>
    /// The bottom plates of a frame.
    /// </summary>
    public static class BottomPlateUpdater
    {
        /// <summary>
        /// True where the plates on the segment turn onto the plane of the host's face, as for the top plates.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            return TopPlateUpdater.PlateShouldRotateBySegmentsFace(segment, frame);
        }
    }
}
