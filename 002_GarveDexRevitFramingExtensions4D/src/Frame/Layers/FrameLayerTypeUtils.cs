namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The families of framing layer types.
    /// </summary>
    public static class FrameLayerTypeUtils
    {
        /// <summary>
        /// The layer types that the framing service frames: the frame and the additional layers (sheathing and
        /// paneling are made into parts, not framed).
        /// </summary>
        public static FrameLayerType[] GetAllLayersToFrame()
        {
            return new[]
            {
                FrameLayerType.Frame, FrameLayerType.SecondaryFrame, FrameLayerType.WoodLog, FrameLayerType.Nailer,
                FrameLayerType.Siding, FrameLayerType.VerticalSiding, FrameLayerType.Batting
            };
        }

        public static bool IsHorizontalOrVerticalNailer(this FrameLayerType flt)
        {
            return flt == FrameLayerType.Nailer;
        }

        public static bool IsSecondaryFrame(this FrameLayerType flt)
        {
            return flt == FrameLayerType.SecondaryFrame;
        }

        public static bool IsSheathing(this FrameLayerType flt)
        {
            return flt == FrameLayerType.Sheeting;
        }

        public static bool IsSheathingOrPaneling(this FrameLayerType flt)
        {
            return flt == FrameLayerType.Sheeting || flt == FrameLayerType.Paneling;
        }

        public static bool IsSiding(this FrameLayerType flt)
        {
            return flt == FrameLayerType.Siding || flt == FrameLayerType.VerticalSiding;
        }
    }
}
