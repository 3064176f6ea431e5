/*
 * Applies the saved dynamic-update setting as soon as the add-in info is built. The setting
 * switches the global main-assembly-and-copies mode and registers or unregisters the smart
 * assemblies updater under this add-in's id.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AssembliesDynamicUpateConfig.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class SmartAssembliesAddinInfo : ToolAddinInfo
    {
        public SmartAssembliesAddinInfo(AddInId addinId) : base(addinId)
        {
            ApplyDynamicSettings();

        }

        /// <summary>
        /// Reads the settings file on each call; with no saved file, dynamic update is turned off.
        /// </summary>
        public void ApplyDynamicSettings()
        {
            AssembliesDynamicUpateSettings ser = AssembliesDynamicUpateSettings.Get();
            ApplyDynamicSettings(ser);
        }
        

        public void ApplyDynamicSettings(
            AssembliesDynamicUpateSettings settigns)
        {
            // Any exception is swallowed, and the global flag is already set by then, so it stands
            // even when the updater call fails.
            try
            {
                GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = settigns.EnableDynamicUpdate;
                if (settigns.EnableDynamicUpdate)
                {
                    SmartAssembliesModifiedUpdater.RegisterUpdater(CurrentAddInId);
                }
                else
                {
                    SmartAssembliesModifiedUpdater.UnregisterUpdater(CurrentAddInId);
                }
            }
            catch
            {
            }
        }

    }
}
