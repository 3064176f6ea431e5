using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

namespace GarveDex.Revit.Extentions.PartAssembly
{
    /// <summary>
    /// Makes the assembly of a host's parts, named by the host's mark, as a host's assembly of its frames is made.
    /// </summary>
    public class PartAssemblyCreator : FrameAssemblyCreator
    {
        private readonly UIApplication _uiApp;

        public PartAssemblyCreator(UIApplication uiApp)
            : base(uiApp, SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document))
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Each host the user picks (framed or not) that has parts gets the assembly of its parts.
        /// </summary>
        public Result CreatePartAssembly()
        {
            var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument,
                FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly"), true, true, false, false, false, true);
            return hosts.Count == 0 ? Result.Cancelled : CreateAssembly(SortUtilities.SortByLevelAndId(hosts));
        }

        /// <summary>
        /// The parts made of the host's layers.
        /// </summary>
        public static List<Element> GetParts(FramingHost host)
        {
            return new FilteredElementCollector(host.Document).OfClass(typeof(Part)).Cast<Part>()
                .Where(x => x.GetSourceElementIds().Any(s => s.HostElementId == host.DirectFrameHost.Id)).Cast<Element>().ToList();
        }

        protected override List<Element> GetMembersForCreateAssembly(WallAndFrames frameHost)
        {
            return GetParts(frameHost.FrameHost);
        }

        protected override bool IsValidForAssemblyCreation(WallAndFrames frameHost)
        {
            return GetParts(frameHost.FrameHost).Any(x => x.AssemblyInstanceId == ElementId.InvalidElementId);
        }

        protected override bool CreateViewsOnlyIfLayerFramesExists(WallAndFrames frameHost)
        {
            return false;
        }

        protected override void PostAssemblyCreationCreateAddParts(WallAndFrames frameHost, AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
        }
    }
}
