#nullable enable

using Ac.Mui;
using Ac.Mui.Utils;
using Ac.Products;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.GenericUtils;

using Result = Autodesk.Revit.UI.Result;

namespace GarveDex.Revit.FloorPlus.Applications;

/// <summary>
/// Startup class invoked when launching Revit and the FloorPlus package is enabled
/// </summary>
/// <remarks>
/// Revit allows one to create a startup class dynamically, where the regenerationoption has to be
/// specified as this is set to start with Revit by the addin file
/// </remarks>
[Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
[Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
public class StartUp : IExternalApplication
{
    /// <summary>
    /// Startup logic
    /// </summary>
    /// <param name="application">Revit UI controlled application</param>
    /// <returns>A result, Result.Succeeded if things are cool</returns>
    public Result OnStartup(UIControlledApplication application) 
    {
        Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
        if (!CheckCurrentPackageAndSoftware.Check())
        {
            return Result.Failed;
        }
        Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
        // Revit runs it's initial external application even later than the DLL init, so we need to tell  the 
        // menu builder to not create menus until the external application starts up.  Then we can set the flag
        // to true (that's done in CreateMenu after menu construction).
        Menu.CreateMenu.InitializedFromRevitStartUp = true;
        Menu.CreateMenu.Create(application);
        OnStartupBase(application);
        return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application)
    {
        OnShutdownBase(application);
        return Result.Succeeded;
    }

    /// <summary>
    /// Apply overrides from DevConfig.json if it exists.  This method is not
    /// called if building a Release build and must be compiled in Debug 
    /// </summary>
    /// <remarks>
    /// Framing type and library path are overriden
    /// </remarks>
    [System.Diagnostics.Conditional("DEBUG")]
    private static void ApplyDevConfig()
    {
        DevConfig? devConfig = DevConfigUtils.GetDevConfig<DevConfig>();    
        if (devConfig is null)
        {
            return;
        }
        string? framingType = devConfig.FramingType.ToString();
        if(!string.IsNullOrEmpty(framingType))
        {
            Parameters parameters = CurrentComponent.Component.Parameters;
            int index = parameters.FindIndex(x => x.Key == "FramingType");
            if (index != -1)
            {
                parameters[index] = new Parameter("FramingType", framingType);
            }
        }
        string? libraryPath = devConfig.LibraryPath;
        if (!string.IsNullOrWhiteSpace(libraryPath))
        {
            CurrentComponent.InstalledComponent.LibraryLocation = libraryPath;
        }
    }
    internal static void OnStartupBase(UIControlledApplication application)
    {
        try
        {
            FramingStartupUtils.OnAppStartup(application);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Trace.TraceError("Framing startup initialization failed: " + ex);
        }
    }

    internal static void OnShutdownBase(UIControlledApplication application)
    {
        try
        {
            FrameCopyTriggerUpdater.UnregisterUpdater(application!.ActiveAddInId);
        }
        catch
        {
        }
    }
}
