using System;
using System.Linq;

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

        /// <summary>
        /// Every layer type that a frame is made for (all but the invalid and empty ones).
        /// </summary>
        public static FrameLayerType[] GetAllLayersToFrame()
        {
            return Enum.GetValues(typeof(FrameLayerType)).Cast<FrameLayerType>()
                .Where(x => x != FrameLayerType.INVALID && x != FrameLayerType.None && x != FrameLayerType.NONE).ToArray();
        }
    }
}
