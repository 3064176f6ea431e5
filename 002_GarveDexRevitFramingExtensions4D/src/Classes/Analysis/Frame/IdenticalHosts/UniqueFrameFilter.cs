using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    /// <summary>
    /// Whether a command that copies a host's frame to the hosts like it may go on.
    /// </summary>
    public static class UniqueFrameFilter
    {
        /// <summary>
        /// In the main assembly and copies mode the frame of a host whose elements stand in an assembly is changed
        /// through its main assembly only: the user is told and the command stops.
        /// </summary>
        public static bool IsCommandAllowedToProceedMainSecondaryAssemblySituation(FramingHost frameHost)
        {
            if (GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode &&
                TotalFrameUtils.GetTotalFramesFromElement(frameHost).SelectMany(x => x.GetAllFrameBeams(frameHost.Document)).Any(x => x.AssemblyInstanceId != ElementId.InvalidElementId))
            {
                MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageFrameInAssemblyChangeMainAssembly"));
                return false;
            }

            return true;
        }

        public static bool IsCommandAllowedToProceedMainSecondaryAssemblySituation(WallAndFrames hostAndFrames)
        {
            return IsCommandAllowedToProceedMainSecondaryAssemblySituation(hostAndFrames.FrameHost);
        }

        /// <summary>The host has a frame to copy.</summary>
        public static bool IsCommandAllowedToProceed(FramingHost frameHost)
        {
            return TotalFrameUtils.GetTotalFramesFromElement(frameHost).Any();
        }

        /// <summary>The host has frames to copy.</summary>
        public static bool IsCommandAllowedToProceed(WallAndFrames hostAndFrames)
        {
            return hostAndFrames.Frames.Any();
        }
    }
}
