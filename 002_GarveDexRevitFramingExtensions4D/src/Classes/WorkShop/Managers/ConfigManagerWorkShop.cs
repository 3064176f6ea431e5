using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// The document's part of the workshop's dimensioning configurations.
    /// </summary>
    public static class ConfigManagerWorkShop
    {
        /// <summary>
        /// Gives the configurations the dimension types of the document. The smart assemblies settings name no
        /// dimension type of their own (their dimensions take the types of their smart dimensions configuration),
        /// so there is none to set.
        /// </summary>
        public static void InitDimensionTypes(List<SmartAssembliesSettingsVM> configs, Document doc)
        {
        }
    }
}
