/*
 * Ties the add-in's "main assembly and copies" option to registration of the frame assembly
 * updater. Each overload reads ToolSettings with a null argument, copies its
 * EnableMainAssemblyAndCopiesSystem flag into GLOBAL_SETTINGS, and registers or unregisters the
 * updater under this add-in's id. The constructor applies the settings at once through the
 * application overload. Both worker overloads swallow all exceptions, so a failed registration
 * leaves no error to the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class FramingAddinInfo: ToolAddinInfo
    {
        public FramingAddinInfo(AddInId addinId,UIControlledApplication uiApp):base(addinId)
        {
            // Applied during construction, so the updater state matches the saved settings as soon
            // as the object exists.
            ApplyDynamicSettings(uiApp);

        }



        public void ApplyDynamicSettings(UIControlledApplication uiApp)
        {
            // Both short overloads call GetConfig with null, not with a document, so the Document
            // overload below reads the same settings whatever document it gets.
            ToolSettings ser = ToolSettings.GetConfig(null);
            ApplyDynamicSettings(ser,uiApp);
        }
        public void ApplyDynamicSettings(Document doc)
        {
            ToolSettings ser = ToolSettings.GetConfig(null);
            ApplyDynamicSettings(ser, doc);
        }

        public void ApplyDynamicSettings(
                 ToolSettings settigns,
            UIControlledApplication uiApp)
        {
            try
            {
                // RegisterUpdater is called here before the flag is read. If it throws, the catch
                // skips the GLOBAL_SETTINGS update too. After it, the flag leads either to a
                // second RegisterUpdater call or to UnregisterUpdater.
                FrameAssemblyModifiedTrigger.RegisterUpdater(CurrentAddInId, uiApp);
                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = settigns.EnableMainAssemblyAndCopiesSystem;
                if (settigns.EnableMainAssemblyAndCopiesSystem)
                {
                    FrameAssemblyModifiedTrigger.RegisterUpdater(CurrentAddInId,uiApp);
                }
                else
                {
                    FrameAssemblyModifiedTrigger.UnregisterUpdater(CurrentAddInId,uiApp);
                }
            }
            catch
            {
            }
        }


        public void ApplyDynamicSettings(
         ToolSettings settigns,
     Document doc)
        {
            try
            {
                // Unlike the application overload, this one sets the global flag first, so the
                // flag is updated even if registration then throws.
                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = settigns.EnableMainAssemblyAndCopiesSystem;
                if (settigns.EnableMainAssemblyAndCopiesSystem)
                {
                    // A UIApplication is built from the document's Application because the updater
                    // calls take a UI application object.
                    FrameAssemblyModifiedTrigger.RegisterUpdater(CurrentAddInId, new UIApplication(doc.Application));
                }
                else
                {
                    FrameAssemblyModifiedTrigger.UnregisterUpdater(CurrentAddInId, new UIApplication(doc.Application));
                }
            }
            catch
            {
            }
        }

    }
}
