using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>
    /// Deletes a frame's studs and keeps them as deleted on the frame (their line and type with them), so that the
    /// frame's update leaves them out until they are restored.
    /// </summary>
    public static class DeleteStudService
    {
        /// <summary>The setting of a stud's framing beam: the line and type of the deleted stud.</summary>
        public const string DeletedStudSetting = "DeletedStud";

        /// <summary>
        /// True where the beam is kept as deleted; its element is then deleted from the document where
        /// <paramref name="deleteBeam"/> (the beams of the profile curve keep the entry, for its restore).
        /// </summary>
        public static bool DeleteStudIfHasDeleteSetting(FramingBeam fb, Document doc, ProfileCurve profileCurve, bool deleteBeam)
        {
            if (fb == null || !fb.GetSetting(DeletedStudSetting, out DeletedStud _))
                return false;
            if (deleteBeam)
                fb.RemoveAll(doc);
            return true;
        }

        /// <summary>
        /// The studs selected (else picked) are deleted and kept as deleted on their frames.
        /// </summary>
        public static Result PromptToDeleteStuds(UIDocument uiDoc)
        {
            var studs = MoveStudService.GetStuds(uiDoc);
            foreach (var stud in studs)
            {
                var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud);
                var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud, host);
                var segment = frame?.FindAnySegmentByBeamUid(stud.UniqueId, out _) as VerticalFrameSegment;
                var fb = segment?.ProfileCurve?.FramingBeamsMngr.Find(stud.UniqueId);
                if (fb == null || !(stud.Location is LocationCurve { Curve: Line line }))
                    continue;
                fb.SetSetting(DeletedStudSetting, new DeletedStud(line, uiDoc.Document.GetElement(stud.GetTypeId())?.UniqueId));
                DeleteStudIfHasDeleteSetting(fb, uiDoc.Document, segment.ProfileCurve, true);
                FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);
            }
            return studs.Count == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// The studs kept as deleted on the frames of the hosts selected (else picked) are placed again, each with
        /// its line and type, and lose their delete settings.
        /// </summary>
        public static Result PromptToRestoreDeletedStuds(UIDocument uiDoc)
        {
            var doc = uiDoc.Document;
            var restored = 0;
            foreach (var hostAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uiDoc, FramingLocalizationUtils.GetString("messageSelectFrame")))
            {
                foreach (var frame in hostAndFrames.Frames)
                {
                    var level = doc.GetElement(hostAndFrames.FrameHost.DirectFrameHost.LevelId) as Level;
                    var beams = frame.GetVerticalSegmentsSortedFromStart(doc).Where(x => x.ProfileCurve != null).SelectMany(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams).ToList();
                    foreach (var fb in beams)
                    {
                        if (!fb.GetSetting(DeletedStudSetting, out DeletedStud deleted) || !(doc.GetElement(deleted.TypeUID ?? "") is FamilySymbol symbol))
                            continue;
                        var stud = doc.Create.NewFamilyInstance(deleted.GetLine(), symbol, level, StructuralType.Beam);
                        StudInfo.PersistOn(stud, hostAndFrames.FrameHost.UniqueId, frame.LayerInfo?.Number.ToString() ?? string.Empty);
                        fb.UID = stud.UniqueId;
                        fb.Settings.RemoveAll(x => x.Key == DeletedStudSetting);
                        restored++;
                    }
                    FramingUpdater.GetUpdaterForFrame(hostAndFrames.FrameHost, frame).UpdateFrame(frame);
                }
            }
            return restored == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>The line (start and end, feet) and type of a deleted stud.</summary>
        public class DeletedStud
        {
            public DeletedStud() { }

            public DeletedStud(Line line, string typeUid)
            {
                var (start, end) = (line.GetEndPoint(0), line.GetEndPoint(1));
                Line = new[] { start.X, start.Y, start.Z, end.X, end.Y, end.Z };
                TypeUID = typeUid;
            }

            public double[] Line { get; set; }

            public string TypeUID { get; set; }

            public Line GetLine() => Autodesk.Revit.DB.Line.CreateBound(new XYZ(Line[0], Line[1], Line[2]), new XYZ(Line[3], Line[4], Line[5]));
        }
    }
}
