/*
 * Records, for each layer type, which of five numbered layers a setting applies to. A
 * configuration answers a query for a layer type and a 1-based index by asking each of its items.
 * The answer is true if any item matches. InitNew seeds two items, Sheathing and
 * SubLayerOrTileLayer, with all five indices enabled. InverseUtilizedLayers flips every flag of
 * every item in place.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class LayersUtilizationConfiguration
    {
        private List<LayerTypeUtilizationItem> _configItems = new List<LayerTypeUtilizationItem>();
        public List<LayerTypeUtilizationItem> ConfigItems { get { return _configItems;} set { _configItems = value; } }


        public static LayersUtilizationConfiguration InitNew()
        {
            return new LayersUtilizationConfiguration()
            {
                ConfigItems = new List<LayerTypeUtilizationItem>
                                {
                                    new LayerTypeUtilizationItem(LayerType.Sheathing),
                                    new LayerTypeUtilizationItem(LayerType.SubLayerOrTileLayer)
                                }
            };
        }

        public void InverseUtilizedLayers()
        {
            foreach (var layerItem in _configItems)
            {
                layerItem.InverseUtilization();
            }
        }

        public bool IsValidForLayer(LayerType layerType, int index)
        {
            var ls = _configItems;
            // If ConfigItems was set to null, the null-conditional yields false instead of
            // throwing; an empty list also gives false. When two items share a layer type, one of
            // them enabling the index is enough.
            return ls?.Any(configItem => configItem.IsValidForLayer(layerType, index)) ?? false;
        }
    }

    public class LayerTypeUtilizationItem
    {
        public LayerType LayerType { get; set; } = LayerType.Sheathing;
        /// <summary>
        /// All five flags default to true, so a newly created item enables every index until flags
        /// are cleared or inverted.
        /// </summary>
        public bool Layer1 { get; set; } = true;
        public bool Layer2 { get; set; } = true;
        public bool Layer3 { get; set; } = true;
        public bool Layer4 { get; set; } = true;
        public bool Layer5 { get; set; } = true;

        private LayerTypeUtilizationItem() { }

        public LayerTypeUtilizationItem(LayerType layerType)
        {
            LayerType = layerType;
        }

        public void InverseUtilization()
        {
            Layer1 = !Layer1;
            Layer2 = !Layer2;
            Layer3 = !Layer3;
            Layer4 = !Layer4;
            Layer5 = !Layer5;
        }

        /// <summary>
        /// Example: a Sheathing item with Layer2 false gives false for (Sheathing, 2), true for
        /// (Sheathing, 1), and false for any other layer type whatever the index.
        /// </summary>
        public bool IsValidForLayer(LayerType layerType, int layerIndex)
        {
            return this.LayerType == layerType && IsLayerIndexUtilized(layerIndex);
        }

        private bool IsLayerIndexUtilized(int layerIndex)
        {
            switch(layerIndex)
            {
                
                case 1: return Layer1;
                case 2: return Layer2;
                case 3: return Layer3;
                case 4: return Layer4;
                case 5: return Layer5;
                // Indices outside 1..5, including 0 and negatives, are never utilized, and
                // inverting the flags does not change that.
                default: return false;
            }
        }
    }
}
