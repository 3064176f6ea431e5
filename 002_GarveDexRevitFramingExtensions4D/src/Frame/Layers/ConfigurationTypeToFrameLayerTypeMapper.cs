/*
 * Maps each framing configuration type to the layer type it frames, and filters configurations
 * down to those a layer type accepts. GetAllowed always keeps the NONE configurations and keeps
 * the others whose mapped type equals the asked one.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The layer type that a framing configuration of each kind frames.
    /// </summary>
    public static class ConfigurationTypeToFrameLayerTypeMapper
    {
        /// <summary>
        /// Wood and Steel both give Frame, and NONE gives the NONE layer type.
        /// </summary>
        public static FrameLayerType MapTo(ConfigurationType configurationType)
        {
            switch (configurationType)
            {
                case ConfigurationType.NONE: return FrameLayerType.NONE;
                case ConfigurationType.Wood:
                case ConfigurationType.Steel: return FrameLayerType.Frame;
                case ConfigurationType.WoodLog: return FrameLayerType.WoodLog;
                case ConfigurationType.WoodNailer: return FrameLayerType.Nailer;
                case ConfigurationType.Siding: return FrameLayerType.Siding;
                case ConfigurationType.VerticalSiding: return FrameLayerType.VerticalSiding;
                case ConfigurationType.Batting: return FrameLayerType.Batting;
                case ConfigurationType.SecondaryFrame: return FrameLayerType.SecondaryFrame;
                // Any other value gives INVALID, so GetAllowed keeps such a configuration only
                // when asked for INVALID. For example, a Steel configuration passes for Frame, but
                // a Siding one does not.
                default: return FrameLayerType.INVALID;
            }
        }

        /// <summary>The configurations that may frame a layer of that type, and the "none" ones.</summary>
        public static List<FrameConfigurationBase> GetAllowed(List<FrameConfigurationBase> configurations, FrameLayerType layerType)
            => configurations.Where(x => x.Ct == ConfigurationType.NONE || MapTo(x.Ct) == layerType).ToList();
    }
}
