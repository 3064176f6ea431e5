using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds the framed hosts, and their frames, that the user selected or picks.
    /// </summary>
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// The framed hosts selected (else picked): a host with all its frames, a frame element's host with the
        /// element's frame; one entry a host.
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string message = "")
        {
            var studFilter = new StudSelectionFilter(true);
            var filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[0], true,
                e => studFilter.AllowElement(e) || e is HostObject && TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(e)).Layers.Any());
            var elements = SelectionUtils.GetElementsFromSelection(uiDoc, null, filter);
            if (!elements.Any())
            {
                try
                {
                    elements = uiDoc.Selection.PickObjects(ObjectType.Element, filter, message).Select(doc.GetElement).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                }
            }

            var hostsAndFrames = new List<WallAndFrames>();
            foreach (var element in elements)
            {
                var found = element is HostObject host ? WallAndFrames.Get(host) : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element);
                if (found == null)
                    continue;
                var known = hostsAndFrames.FirstOrDefault(x => x.FrameHost.UniqueId == found.FrameHost.UniqueId);
                if (known == null)
                    hostsAndFrames.Add(found);
                else
                    foreach (var frame in found.Frames.Where(f => known.Frames.All(k => k.LayerInfo?.Number != f.LayerInfo?.Number)))
                        known.AddFrame(frame);
            }

            return hostsAndFrames;
        }
    }
}
