using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Removes the divisions of parts, so that the parts stand as their layers again: the parts divided off a
    /// layer's part and the elements that divided it are deleted.
    /// </summary>
    public class PartResetManager
    {
        /// <summary>
        /// Resets the parts of the hosts the user selects or picks; <paramref name="onlyPartsNotFramed"/> leaves the
        /// parts that a frame is stored on (on them or a part divided off them) divided. Cancelled where no host is picked.
        /// </summary>
        public static Result PromptToResetParts(UIDocument uiDoc, bool onlyPartsNotFramed)
        {
            var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc,
                FramingLocalizationUtils.GetString("globalCaptionSelectHosts", ""), skipFramedWallChecking: true);
            if (hosts.Count == 0)
            {
                return Result.Cancelled;
            }
            var manager = new PartResetManager();
            foreach (var host in hosts)
            {
                manager.ResetParts(GetLayerParts(uiDoc.Document, x => x.Id == host.FrameHost.DirectFrameHost.Id)
                    .Where(x => !onlyPartsNotFramed || !FramedPartUtilities.PartOrItsChildsHasFrame(x)).ToList());
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Resets every part of the document.
        /// </summary>
        public static Result ResetAllParts(Document doc)
        {
            new PartResetManager().ResetParts(GetLayerParts(doc, x => !(x is Part)));
            return Result.Succeeded;
        }

        /// <summary>
        /// The parts made straight from an element that meets the condition (a host's layers).
        /// </summary>
        private static List<Part> GetLayerParts(Document doc, System.Func<Element, bool> isSource)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Part)).Cast<Part>()
                .Where(x => x.GetSourceElementIds().Select(id => doc.GetElement(id.HostElementId)).Any(s => s != null && isSource(s)))
                .ToList();
        }

        /// <summary>
        /// Deletes the parts divided off the parts given (at any depth) and the elements that divided them.
        /// </summary>
        public void ResetParts(List<Part> layerParts)
        {
            foreach (var part in layerParts)
            {
                var doc = part.Document;
                var madeFrom = new HashSet<ElementId> { part.Id };
                var allParts = new FilteredElementCollector(doc).OfClass(typeof(Part)).Cast<Part>().ToList();
                for (var added = true; added;)
                {
                    added = false;
                    foreach (var piece in allParts.Where(x => !madeFrom.Contains(x.Id) &&
                                                            x.GetSourceElementIds().Any(id => madeFrom.Contains(id.HostElementId))))
                    {
                        added |= madeFrom.Add(piece.Id);
                    }
                }
                var makers = new FilteredElementCollector(doc).OfClass(typeof(PartMaker)).Cast<PartMaker>()
                    .Where(x => x.DividedElementIds.Any(madeFrom.Contains)).Select(x => x.Id).ToList();
                madeFrom.Remove(part.Id);
                var toDelete = madeFrom.Concat(makers).ToList();
                if (toDelete.Count > 0)
                {
                    doc.Delete(toDelete);
                }
            }
        }
    }
}
