using System.Xml.Serialization;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split
{
    /// <summary>
    /// How a layer's part was divided: the configuration applied to it.
    /// </summary>
    public class PartSplitInfo
    {
        public PartOrSheathingConfiguration Configuration { get; set; }

        [XmlIgnore]
        public IXmlConfiguration AppliedSplitConfiguration => Configuration?.GetConfigurationIdentity();
    }
}
