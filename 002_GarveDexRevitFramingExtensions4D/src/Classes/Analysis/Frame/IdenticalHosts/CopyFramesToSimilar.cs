using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.SerializationUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    /// <summary>
    /// Copies the frames of a host to the hosts like it: of its kind and type, with a profile as long and as high, and
    /// its doors and windows as large at the same places along it. Each frame's elements are copied to the same place on
    /// the other host (moved and turned with it), and the frame is stored on that host with its copied elements and its
    /// openings naming that host's inserts, in place of its frame of the same layer. Where the hosts are given
    /// (<c>among</c>), only those of them that are like it.
    /// </summary>
    public static class CopyFramesToSimilar
    {
        public static Result CopyToSimilar(WallAndFrames framesFrom, UIDocument uiDoc, string progressCaption, CopyFrameOptions options, ICollection<ElementId> among = null)
        {
            var source = framesFrom?.FrameHost;
            var from = source == null ? null : Profile(source);
            if (from == null)
            {
                return Result.Cancelled;
            }

            var frames = options.AllLayers ? WallAndFrames.Get(source).Frames : framesFrom.Frames;
            var openings = Openings(source, from);
            Progress.SetStatus(progressCaption);
            foreach (var (target, to, its) in Similar(source, from, openings).Where(x => among?.Contains(x.Host.DirectFrameHost.Id) != false))
            {
                frames.ForEach(frame => CopyFrame(frame, target, from, to, openings.Zip(its, (a, b) => (a.Insert.UniqueId, b.Insert.UniqueId)).ToList()));
            }

            return Result.Succeeded;
        }

        /// <summary>The hosts like the source that its frames are copied to.</summary>
        public static List<FramingHost> GetSimilarHosts(FramingHost source)
        {
            var from = Profile(source);
            return from == null ? new List<FramingHost>() : Similar(source, from, Openings(source, from)).Select(x => x.Host).ToList();
        }

        private static IEnumerable<(FramingHost Host, HostObjectProfileInLayer Profile, List<(Element Insert, double Left, double Right, double Bottom, double Top)> Openings)> Similar(
            FramingHost source, HostObjectProfileInLayer from, List<(Element Insert, double Left, double Right, double Bottom, double Top)> openings)
        {
            foreach (var host in new FilteredElementCollector(source.Document).OfClass(source.DirectFrameHost.GetType()).OfType<HostObject>()
                         .Where(x => x.Id != source.DirectFrameHost.Id && x.GetTypeId() == source.DirectFrameHost.GetTypeId()))
            {
                var target = new FramingHost(host);
                var to = Profile(target);
                var its = to == null ? null : Openings(target, to);
                if (to != null && System.Math.Abs(to.BottomLine.Length - from.BottomLine.Length) < 1e-6 && System.Math.Abs(to.Height - from.Height) < 1e-6
                    && its.Count == openings.Count && openings.Zip(its, (a, b) => new[] { a.Left - b.Left, a.Right - b.Right, a.Bottom - b.Bottom, a.Top - b.Top })
                        .All(x => x.All(d => System.Math.Abs(d) < 1e-6)))
                {
                    yield return (target, to, its);
                }
            }
        }

        private static HostObjectProfileInLayer Profile(FramingHost host)
        {
            var profile = HostObjectProfileInLayer.Create(host, new CompoundStructureLayerInfo(), FrameLayerType.Frame);
            return profile.ValidateSingleSides() ? profile : null;
        }

        /// <summary>The host's doors and windows as the frame generator finds them, from the start of its profile on.</summary>
        private static List<(Element Insert, double Left, double Right, double Bottom, double Top)> Openings(FramingHost host, HostObjectProfileInLayer profile)
        {
            return WallFramingManager.FindOpenings(host, profile, profile.BottomLine.GetEndPoint(0), profile.BottomLine.Length).OrderBy(x => x.Left).ToList();
        }

        private static void CopyFrame(TotalFrame frame, FramingHost target, HostObjectProfileInLayer from, HostObjectProfileInLayer to,
            List<(string From, string To)> inserts)
        {
            var doc = target.Document;
            WallAndFrames.Get(target).Frames.Where(x => x.LayerInfo?.MainLayer?.EqualsTo(frame.LayerInfo?.MainLayer) == true).ToList()
                .ForEach(x => x.DeleteFrameFrom(target));
            var layer = TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(target.DirectFrameHost)).AddUpdate(frame.LayerInfo.MainLayer.CloneObjectByXmlSerialization());
            var xml = inserts.Aggregate(Serializer.SerializeXml(frame), (x, insert) => x.Replace(insert.From, insert.To));
            var angle = from.BottomLine.Direction.AngleOnPlaneTo(to.BottomLine.Direction, XYZ.BasisZ);
            foreach (var beam in frame.GetAllFrameBeams(doc))
            {
                var copy = doc.GetElement(ElementTransformUtils.CopyElements(doc, new List<ElementId> { beam.Id }, to.BottomLine.GetEndPoint(0) - from.BottomLine.GetEndPoint(0)).Single());
                if (System.Math.Abs(angle) > 1e-9)
                {
                    ElementTransformUtils.RotateElement(doc, copy.Id, Line.CreateBound(to.BottomLine.GetEndPoint(0), to.BottomLine.GetEndPoint(0) + XYZ.BasisZ), angle);
                }
                StudInfo.PersistOn(copy, target.UniqueId, layer.Number.ToString());
                xml = xml.Replace(beam.UniqueId, copy.UniqueId);
            }

            ((TotalFrame)Serializer.DeserializeXml(xml, typeof(TotalFrame))).PersistOn(target, layer);
        }
    }
}
