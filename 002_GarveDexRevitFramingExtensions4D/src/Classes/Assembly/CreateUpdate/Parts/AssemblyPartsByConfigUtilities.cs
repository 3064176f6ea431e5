using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    /// <summary>
    /// The parts made of a host's layers that go into the host's assembly.
    /// </summary>
    public static class AssemblyPartsByConfigUtilities
    {
        /// <summary>
        /// The parts made of the host that are in no assembly yet, where the host has framed layers to add.
        /// </summary>
        public static List<Element> GetCreatePartsAndTheirHostedElementsBelongingToLayers(FramingHost frameHost, List<int> layers, XYZ bottomToTop)
        {
            if (layers.Count == 0)
            {
                return new List<Element>();
            }

            return new FilteredElementCollector(frameHost.Document).OfClass(typeof(Part)).Cast<Part>()
                .Where(x => x.AssemblyInstanceId == ElementId.InvalidElementId && x.GetSourceElementIds().Any(s => s.HostElementId == frameHost.DirectFrameHost.Id))
                .Cast<Element>().ToList();
        }

        /// <summary>
        /// Adds those parts to the assembly, in the transaction open in the document, else in one of its own.
        /// </summary>
        public static void CreateAddParts(FramingHost frameHost, AssemblyInstance assembly, List<int> layers, AssemblyViewConfig assemblyConfig, WallAndFrames wallAndFrames)
        {
            var parts = GetCreatePartsAndTheirHostedElementsBelongingToLayers(frameHost, layers, frameHost.Fv.BottomToTop);
            if (parts.Count > 0)
            {
                using (var transaction = assembly.Document.IsModifiable ? null : new Transaction(assembly.Document, "Add parts"))
                {
                    transaction?.Start();
                    assembly.AddMemberIds(parts.Select(x => x.Id).ToList());
                    transaction?.Commit();
                }
            }
        }
    }
}
