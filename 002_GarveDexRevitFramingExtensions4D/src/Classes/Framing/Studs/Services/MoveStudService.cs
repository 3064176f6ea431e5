using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Common.Controls;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.UnitUtilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>
    /// Moves a frame's studs along the frame: the distance is kept as the stud's move setting on the frame, so that
    /// the frame's update places the stud moved.
    /// </summary>
    public static class MoveStudService
    {
        /// <summary>The setting of a stud's framing beam: how far (feet, left to right) it stands from its place.</summary>
        public const string MoveStudDistanceSetting = "MoveStudDistance";

        /// <summary>The key under which the dialog asks for the distance.</summary>
        public const string DistanceKey = "Distance";

        /// <summary>The line moved by the stud's move setting along <paramref name="leftToRight"/>; the line itself where it has none.</summary>
        public static Line MoveStudLineIfHasSettings(Line line, FramingBeam fb, XYZ leftToRight)
        {
            var distance = GetMoveDistance(fb);
            return line == null || distance == 0 ? line : (Line)line.CreateTransformed(Transform.CreateTranslation(leftToRight.Multiply(distance)));
        }

        public static double GetMoveDistance(FramingBeam fb) => fb != null && fb.GetSetting(MoveStudDistanceSetting, out double distance) ? distance : 0;

        /// <summary>
        /// The studs selected (else picked) move by the distance asked in the dialog (the document's length units), along their frames.
        /// </summary>
        public static Result PromptToMoveStuds(UIDocument uiDoc)
        {
            var studs = GetStuds(uiDoc);
            if (studs.Count == 0)
                return Result.Cancelled;
            var parameters = new Dictionary<string, object> { [DistanceKey] = 0.0 };
            using (var form = new ParametersForm(parameters, DistanceKey))
            {
                if (form.ShowDialog() != DialogResult.OK
                    || !double.TryParse(System.Convert.ToString(parameters[DistanceKey]), out var distance)
                    || distance == 0)
                    return Result.Cancelled;
                distance = distance.Document_Length_DUT_ToApi(uiDoc.Document);
                foreach (var stud in studs)
                    ChangeStud(stud, fb => GetMoveDistance(fb) + distance);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// The studs selected (else picked) go back to their places and lose their move settings.
        /// </summary>
        public static Result PromptToRestoreMovedStuds(UIDocument uiDoc)
        {
            var studs = GetStuds(uiDoc);
            foreach (var stud in studs)
                ChangeStud(stud, fb => 0);
            return studs.Count == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// Moves the stud of its frame to the distance that <paramref name="newDistance"/> gives (from its place),
        /// keeps the distance as its move setting and updates the frame; false where the stud is no frame's stud.
        /// </summary>
        public static bool ChangeStud(FamilyInstance stud, System.Func<FramingBeam, double> newDistance)
        {
            var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud);
            var frame = host == null ? null : ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud, host);
            var fb = (frame?.FindAnySegmentByBeamUid(stud.UniqueId, out _) as VerticalFrameSegment)?.ProfileCurve?.FramingBeamsMngr.Find(stud.UniqueId);
            if (fb == null)
                return false;
            // The frame's vectors are its host's (the stored frame does not keep them).
            var leftToRight = host.Fv.LeftToRight;
            var distance = newDistance(fb);
            var delta = distance - GetMoveDistance(fb);
            if (delta != 0 && stud.Location is LocationCurve location)
                location.Curve = location.Curve.CreateTransformed(Transform.CreateTranslation(leftToRight.Multiply(delta)));
            if (distance == 0)
                fb.Settings.RemoveAll(x => x.Key == MoveStudDistanceSetting);
            else
                fb.SetSetting(MoveStudDistanceSetting, distance);
            FramingUpdater.GetUpdaterForFrame(host, frame).UpdateFrame(frame);
            return true;
        }

        /// <summary>The studs (vertical studs of frames) selected, else picked one by one until Esc.</summary>
        internal static List<FamilyInstance> GetStuds(UIDocument uiDoc)
        {
            var filter = new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document);
            var selected = SelectionUtils.GetElementsFromSelection(uiDoc, null, filter);
            return (selected.Count > 0
                    ? selected
                    : SelectionUtils.PromptUserToSelectInModelMultiEscape(uiDoc, Autodesk.Revit.UI.Selection.ObjectType.Element, filter, FramingLocalizationUtils.GetString("messageSelectStud")))
                .OfType<FamilyInstance>().ToList();
        }
    }
}
