namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The families of framing layer types.
    /// </summary>
    public static class FrameLayerTypeUtils
    {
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
