using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    public static partial class WallStudSelectionManager
    {
        /// <summary>
        /// A framed host and, for each of its frames, the selected elements that belong to that frame.
        /// </summary>
        public class FrameHostAndStudsWithFrame
        {
            public FramingHost FrameHost { get; set; }

            public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames { get; } = new List<Tuple<List<FamilyInstance>, TotalFrame>>();
        }

        /// <summary>
        /// The selected (or, where none are, picked) frame elements that the filter allows, grouped by the host
        /// they store and by the host's frames they belong to: the main frame, or every layer's frame when
        /// <paramref name="includeFrameLayers"/>. Hosts none of whose frames hold an element are left out.
        /// </summary>
        public static List<FrameHostAndStudsWithFrame> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter filter,
            string message, Func<TotalFrame, Element, bool> belongsToFrame, bool considerSheathing, bool includeFrameLayers)
        {
            var result = new List<FrameHostAndStudsWithFrame>();
            var studsByHost = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, message).OfType<FamilyInstance>()
                .Select(x => new { Stud = x, Host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(x) })
                .Where(x => x.Host != null).GroupBy(x => x.Host.UniqueId);
            foreach (var hostStuds in studsByHost)
            {
                var item = new FrameHostAndStudsWithFrame { FrameHost = hostStuds.First().Host };
                var frames = includeFrameLayers ? TotalFrameUtils.GetTotalFramesFromElement(item.FrameHost)
                    : new List<TotalFrame> { TotalFrameUtils.GetMainFrame(item.FrameHost) };
                foreach (var frame in frames.Where(x => x != null))
                {
                    var studs = hostStuds.Select(x => x.Stud).Where(x => belongsToFrame(frame, x)).ToList();
                    if (studs.Any())
                        item.StudsInFrames.Add(Tuple.Create(studs, frame));
                }
                if (item.StudsInFrames.Any())
                    result.Add(item);
            }
            return result;
        }
    }
}
