using GarveDex.CompoundStructureExtensions.Classes;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// One layer of a host type as the host link settings show it: the layer's number, function, material and
    /// thickness, the kind of frame it is linked to and the framing and sheathing configurations it uses.
    /// </summary>
    public class HostObjectLayerConfigVM
    {
        public int Number { get; set; }

        public string Function { get; set; }

        public string Material { get; set; }

        public string Thickness { get; set; }

        /// <summary>
        /// The layer's thickness in API units (Thickness is the text shown).
        /// </summary>
        public double ThickensApi { get; set; }

        public bool IsInCoreBoundary { get; set; }

        public bool IsRowVisible { get; set; } = true;

        public FrameLayerType FramingLayerType { get; set; }

        public string ConfigurationName { get; set; }

        public string ConfigurationGUID { get; set; }

        /// <summary>
        /// The layer is linked to no framing configuration of its own (neither a name nor a GUID): each frame keeps
        /// the configuration it was framed with.
        /// </summary>
        public bool IsFramingConfigVariable()
        {
            return string.IsNullOrWhiteSpace(ConfigurationName) && string.IsNullOrWhiteSpace(ConfigurationGUID);
        }

        public string SheathingConfigurationName { get; set; }

        public string SheathingConfigurationGUID { get; set; }

        /// <summary>
        /// The layer of the host type's compound structure this row was read from.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CompoundStructureLayerInfo TmpLayerInfo { get; set; }

        /// <summary>
        /// The layer of the host type's compound structure at layerIndex (at this row's place where it is -1), with
        /// the kind of frame this row gives it; null where the type has no such layer.
        /// </summary>
        public HostObjectLayerForConfig FindInType(HostObjAttributes hostType, int layerIndex)
        {
            var index = layerIndex == -1 ? Number - 1 : layerIndex;
            var layers = hostType?.GetCompoundStructure()?.GetLayers();
            if (layers == null || index < 0 || index >= layers.Count)
                return null;
            return new HostObjectLayerForConfig
            {
                LayerIndex = index,
                LayerFunction = layers[index].Function.ToString(),
                Width = layers[index].Width,
                FramingLayerType = FramingLayerType
            };
        }

        /// <summary>
        /// The parts of the layer are divided by its sheathing or part configuration.
        /// </summary>
        public bool? AllowToSplitParts { get; set; }

        /// <summary>
        /// The parts of the layer are hidden when the sheathing is applied.
        /// </summary>
        public bool HidePartsOfThisLayer { get; set; }

        /// <summary>
        /// The frame of this layer divides the sheathing of the other layers.
        /// </summary>
        public bool SplitSheathingByThisLayer { get; set; }

        /// <summary>
        /// The layer is linked to no sheathing or part configuration of its own: the user chooses one.
        /// </summary>
        public bool IsSheathingPanelingConfigVariable()
        {
            return string.IsNullOrWhiteSpace(SheathingConfigurationName) && string.IsNullOrWhiteSpace(SheathingConfigurationGUID);
        }
    }
}
