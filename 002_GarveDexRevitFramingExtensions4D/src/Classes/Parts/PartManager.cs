using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Divides the parts of hosts' other layers (not sheathing) by the part configurations (PartConfigurationVM) the
    /// layers are linked to.
    /// </summary>
    public class PartManager : SheathingPartManagerBase
    {
        public PartManager(Document doc) : base(doc)
        {
        }

        protected override void ApplyToLayers()
        {
            Apply(FrameHost, NonSheathingLayersAndParts);
        }

        public override void OffsetPart(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, XYZ starToEndDirection)
        {
            var configuration = sheathingConfig.PanelingConfiguration;
            if (configuration != null)
            {
                DividePart(sheetingPart, sheathingConfig, configuration.SheatingLayoutSettings, partJoinInfo, starToEndDirection, null);
            }
        }
    }
}
