/*
 * Resets framing to its defaults, either for framed hosts or for a single opening of one host.
 * Each public method first collects its targets through the selection manager. It then rebuilds
 * the two global material class caches from the active document and passes the targets to the
 * default utilities along with the host-structure-changed handler. The caches live on
 * GLOBAL_SETTINGS, which is shared state, so every run overwrites whatever an earlier run or
 * document left there.
 */
using System.Linq;
using GarveDex.Common;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Utilities.AppDomainUtils;




namespace GarveDex.Revit.FramingExtensions4D.Classes;

/// <summary>
/// Applies the default framing settings to the selected framed hosts.
/// </summary>
public class DefaultFrameSettignsApplyer
{
    /// <summary>
    /// The constructor sets this once. It supplies both the Revit document and the UI context to
    /// the selection manager and to the default utilities.
    /// </summary>
    private readonly UIDocument _uiDoc;
     public DefaultFrameSettignsApplyer(UIDocument uiDoc)
    {
        _uiDoc=uiDoc;
    }
 
    public Result ChangeWallFramingToDefault()
    {
        // Gathers hosts with their frames from the current selection or from picked studs. The
        // empty string and the boolean flags are positional, so their meaning follows the
        // selection manager's parameter order.
        var wallAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_uiDoc.Document, _uiDoc, "", false, false, false, false, false, true, null);
        // The caches are rebuilt only when something was gathered. An empty result still reaches
        // the utility call below, which returns the Result.
        if (wallAndFrames.Any())
        {
                   GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true);
                   GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, false);
          }
        // FrameHostStructureChanged is passed as a method group for the utility to use while it
        // resets the walls.
        return FrameDefaultUtilities.ChangeWallFramingToDefault(wallAndFrames, _uiDoc, FrameActionUtils.FrameHostStructureChanged);
    }
  
   

    /// <summary>
    /// The opening selected (else picked) of a framed host takes again the opening settings of the configurations that
    /// its host's layers are linked to now; its frames are updated.
    /// </summary>
    public Result ChangeOpeningToDefault()
    {
        FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out var openingUid, out var wallAndFrames,
            checkMiddleFrame: false, checkForOpeningOnly: true, checkForFrame: true);
        // A null host set means no usable opening and frame were found. The command then ends as
        // Cancelled without touching the global caches.
        if (wallAndFrames == null)
            return Result.Cancelled;
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true);
        GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, false);
        return FrameDefaultUtilities.ChangeOpeningToDefault(wallAndFrames, openingUid, _uiDoc, FrameActionUtils.FrameHostStructureChanged);
    }
}
