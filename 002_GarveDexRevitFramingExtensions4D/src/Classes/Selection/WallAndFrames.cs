using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// A framed host and its frames (one a framed layer).
    /// </summary>
    public class WallAndFrames
    {
        public WallAndFrames(FramingHost frameHost)
        {
            FrameHost = frameHost;
        }

        public WallAndFrames(Element host) : this(new FramingHost(host))
        {
        }

        public FramingHost FrameHost { get; set; }

        public List<TotalFrame> Frames { get; set; } = new List<TotalFrame>();

        /// <summary>
        /// The host with the frames stored on it.
        /// </summary>
        public static WallAndFrames Get(FramingHost frameHost)
        {
            return new WallAndFrames(frameHost) { Frames = TotalFrameUtils.GetTotalFramesFromElement(frameHost) };
        }

        public static WallAndFrames Get(Element host)
        {
            return Get(new FramingHost(host));
        }

        /// <summary>
        /// The beams of all the host's frames.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            return Frames.SelectMany(x => x.GetAllFrameBeams(doc)).ToList();
        }

        /// <summary>
        /// True where the host lies on an arc, which frames are not split on; <paramref name="showMessage"/> tells the user so.
        /// </summary>
        public bool IsArc(bool showMessage = true)
        {
            var isArc = FrameHost?.DirectFrameHost.GetLocationCurveCurve() is Arc;
            if (isArc && showMessage)
                MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageArcHostNotSupported"), System.Windows.Forms.MessageBoxIcon.Information);
            return isArc;
        }

        /// <summary>The frame that holds the element; null when none of the host's frames does.</summary>
        public TotalFrame GetFrameOfElement(string elementUid)
        {
            return Frames.FirstOrDefault(x => x.FindAnySegmentByBeamUid(elementUid, out _) != null);
        }

        public void AddFrame(TotalFrame frame)
        {
            frame.FramingHost = FrameHost;
            Frames.Add(frame);
        }

        /// <summary>
        /// Orders the frames as their layers lie in the host.
        /// </summary>
        public void SortFrames()
        {
            Frames = Frames.OrderBy(x => x.LayerInfo?.MainLayer?.LayerIndex ?? int.MaxValue).ToList();
        }
    }
}
