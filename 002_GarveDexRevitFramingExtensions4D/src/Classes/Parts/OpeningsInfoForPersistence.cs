using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// The opening settings applied to each opening (by its id) in each layer (by its index) while parts are split.
    /// </summary>
    public class OpeningsInfoForPersistence : Dictionary<string, Dictionary<int, OpeningWidthSettings>>
    {
        public void Add(string openingUId, int layerIndex, OpeningWidthSettings settings)
        {
            if (openingUId == null || settings == null)
            {
                return;
            }
            if (!TryGetValue(openingUId, out var layers))
            {
                this[openingUId] = layers = new Dictionary<int, OpeningWidthSettings>();
            }
            layers[layerIndex] = settings;
        }
    }
}
