/*
 * Treats both DefaultSmartAssemblies modes, with or without short dimensions, as the default smart
 * placement.
 */
using GarveDex.WorkshopDrawings.TextNote.Settings;

namespace GarveDex.WorkshopDrawings.TextNote.Settings
{
    public static class TextNotePlacementModeExtensionMethods
    {
        public static bool IsDefaultSmartAssemblies(this TextNotePlacementMode enu)
        {
            return enu == TextNotePlacementMode.DefaultSmartAssemblies || enu == TextNotePlacementMode.DefaultSmartAssembliesWithShortDimensions;
        }
    }
}
