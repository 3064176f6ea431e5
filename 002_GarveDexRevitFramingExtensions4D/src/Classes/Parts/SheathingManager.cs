using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Divides the parts of hosts' sheathing layers (outer and inner) by the sheathing configurations
    /// (SheathingConfigurationVM) the layers are linked to.
    /// </summary>
    public class SheathingManager : SheathingPartManagerBase
    {
        public SheathingManager(Document doc) : base(doc)
        {
        }

        protected override void ApplyToLayers()
        {
            Apply(FrameHost, ExternalSheathingLayersAndParts);
            Apply(FrameHost, InternalSheathingLayersAndParts, true);
        }

        /// <summary>
        /// The part takes the layout and opening settings of its side (outer or inner) and layer (first or second).
        /// </summary>
        public override void OffsetPart(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, XYZ starToEndDirection)
        {
            var configuration = sheathingConfig.SheathingConfiguration;
            if (configuration == null)
            {
                return;
            }
            var side = partJoinInfo.IsOuter ? configuration.SheatingLayoutSettings.OuterSheathing : configuration.SheatingLayoutSettings.InnerSheathing;
            var openings = partJoinInfo.IsOuter ? configuration.AdditionalOpeningOffsets.OuterSheathing : configuration.AdditionalOpeningOffsets.InnerSheathing;
            DividePart(sheetingPart, sheathingConfig, partJoinInfo.IsFirst ? side.FirstLayer : side.SecondLayer, partJoinInfo, starToEndDirection,
                partJoinInfo.IsFirst ? openings.FirstLayerOpenings : openings.SecondLayerOpenings);
        }
    }
}
