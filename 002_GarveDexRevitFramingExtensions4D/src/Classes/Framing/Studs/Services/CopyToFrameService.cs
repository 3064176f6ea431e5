/*
 * Registers copies of framing members with the frame whose segment matches the StudUid stored on
 * each copy, tracking them as the frame's copied elements. AddCopiedElement(UIDocument, bool)
 * gathers selected copies paired with frames, registers the matches and persists every frame.
 * Depending on GLOBAL_SETTINGS.UseShortUpdateWerePossible, it then either runs a full frame update
 * or only reports a count. CopyAndAddToFrame copies user-chosen elements repeatedly by picked
 * vectors in an orthographic view. It feeds each batch of copies through the same registration,
 * committing the global transaction between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.SelectionFilter;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class CopyToFrameService
    {
        /// <summary>
        /// Returns Succeeded whenever any stud/frame pair was found, even if no copy matched a
        /// segment; Cancelled only when the pairing list is empty.
        /// </summary>
        public static Result AddCopiedElement(UIDocument uiDoc, bool showTaskDialog)
        {

            List<WallStudSelectionManager.FrameHostAndStudsWithFrame> items = WallStudSelectionManager.GetSelectedStudsWithFramePairs(
                uiDoc,
                new CopiedFrameElementFilter(),
                Ac.Mui.Localization.GetString("globalMessageSelectCopiedElement"),
                (frame, element) => CopiedElementBelongsToFrame(frame, element),
                false,
                true);

            if (items.Any()) 
            {
                int count = 0;
                foreach (WallStudSelectionManager.FrameHostAndStudsWithFrame item in items)
                {
                    foreach (Tuple<List<FamilyInstance>, TotalFrame> studAndFrame in item.StudsInFrames)
                    {
                        TotalFrame frame = studAndFrame.Item2;

                        if (frame != null)
                        {
                            bool changed = false;
                            foreach (FamilyInstance copiedFrameElement in studAndFrame.Item1)
                            {
                                var added = AddCopiedElement(frame, copiedFrameElement);
                                if (added)
                                {
                                    count++;
                                    changed = true;
                                }
                            }
                            // The frame is persisted even when no copy was added to it.
                            frame.PersistOn(item.FrameHost, frame.LayerInfo.MainLayer);

                            // The full update runs only when short updates are off and at least
                            // one copy was added to this frame; & evaluates both operands.
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible & changed)
                            {
                                var updated = FramingUpdater.GetUpdaterForFrame(item.FrameHost, frame).UpdateFrame(frame, true, null, false, null, false);
                                if (updated)
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }

                // With short updates on, no frame update runs here; the user is only told how many
                // copies were registered, and only when showTaskDialog is true.
                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                {
                    var pavadinimas = string.Format(FramingLocalizationUtils.GetString("messageCopiedElementsAddedToFrame", ""), count);

                    if (showTaskDialog)
                    {
                        ShowTaskDialog(pavadinimas, "79f01efd37244d279b23b80fe934aa86");
                    }

                    
                }
                return Result.Succeeded;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Returns Failed for a non-orthographic active view or an empty selection. Otherwise each
        /// picked end point produces one copy of all chosen elements, and the method returns
        /// Succeeded once the end-point prompt returns null.
        /// </summary>
        public static Result CopyAndAddToFrame(UIDocument uiDoc)
        {
            Document doc = uiDoc.Document;
            if (!ViewUtils.IsOrthographic(uiDoc.ActiveView))
            {
                return Result.Failed;
            }
            List<Element> elements = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, new GarveDex.ElementUtils.SelectionFilter.ElementFilter(), Ac.Mui.Localization.GetString("globalSelectElementInModel"));
            if (elements.Count == 0)
            {
                return Result.Failed;
            }

            List<ElementId> ids = elements.Select(x => x.Id).ToList();


            string startPointPromptMessage = Ac.Mui.Localization.GetString("pickStartPointPromptMessage", "Click to enter move start point.");
            string endPointPromptMessage = Ac.Mui.Localization.GetString("pickEndPointPromptMessage", "Click to enter move end point.");

            // The start point is picked once and reused, so every copy is offset from the
            // originals: with start (0,0,0) and ends (10,0,0) then (20,0,0), the copies lie 10 and
            // 20 units from the originals.
            XYZ movePointStart = PointPickerUtils.PickPointOnViewPlane(uiDoc, startPointPromptMessage);
            XYZ movePointEnd = PointPickerUtils.PickPointOnViewPlane(uiDoc, endPointPromptMessage);

            int count = 0;
            while (movePointEnd != null)
            {
                count++;
                XYZ translationVector = movePointEnd - movePointStart;
                ICollection<ElementId> copiedIds = ElementTransformUtils.CopyElements(doc, ids, translationVector);

                // Commits the copy before any parameter on the new elements is changed.
                GlobalTransaction.CommitAndStartTransaction();

                // Each copy's "Solid Visible" parameter is set to 0 and then 1, with a commit
                // after each change, so both values pass through separate committed steps.
                foreach (ElementId copiedElement in copiedIds)
                {
                    Element element = doc.GetElement(copiedElement);
                    ParameterUtilsAc.SetParameterValue(element, "Solid Visible", 0);
                    GlobalTransaction.CommitAndStartTransaction();
                    ParameterUtilsAc.SetParameterValue(element, "Solid Visible", 1);
                    GlobalTransaction.CommitAndStartTransaction();
                }


                // The copies become the current selection right before AddCopiedElement, which
                // takes only the UI document rather than element ids; no dialog is shown per
                // round.
                uiDoc.Selection.SetElementIds(copiedIds);
                AddCopiedElement(uiDoc, false);
                GlobalTransaction.CommitAndStartTransaction();
                movePointEnd = PointPickerUtils.PickPointOnViewPlane(uiDoc, endPointPromptMessage);
            }

            // count holds copy rounds, not elements: three end points with four selected elements
            // report 3.
            string pavadinimas = string.Format(FramingLocalizationUtils.GetString("messageCopiedElementsAddedToFrame", ""), count);

            ShowTaskDialog(pavadinimas, "041c583bee3649b69f98ce8a07b337be");

            return Result.Succeeded;
        }

        /// <summary>
        /// Looks up the segment whose beam uid equals the StudUid read from the copy's StudInfo. On
        /// a match, the copy is added to CopiedFrameElements with that segment's stud type. Its
        /// StudInfo is then rewritten to carry the copy's own UniqueId. Returns false and changes
        /// nothing when no segment matches.
        /// </summary>
        private static bool AddCopiedElement(TotalFrame frame, FamilyInstance copiedFrameElement)
        {
            StudInfo studInfo = StudInfo.GetStudInfoFromElement(copiedFrameElement);
            StudType st;
            var segment = frame.FindAnySegmentByBeamUid(studInfo.StudUid, out st);
            if (segment != null)
            {
                frame.ExternalAdditionalFrameElements.CopiedFrameElements.Add(copiedFrameElement, st);

                studInfo.StudUid = copiedFrameElement.UniqueId;
                studInfo.PersistOn(copiedFrameElement);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serves as the pairing predicate for the selection; any exception while reading StudInfo
        /// or searching the frame yields false.
        /// </summary>
        public static bool CopiedElementBelongsToFrame(TotalFrame frame, Element element)
        {
            try
            {
                var studInfo = StudInfo.GetStudInfoFromElement(element);

                StudType st;
                var segment = frame.FindAnySegmentByBeamUid(studInfo.StudUid, out st);
                return segment != null;
            }
            catch { }
            return false;
        }


        /// <summary>
        /// Returns None without showing anything for a blank message. The dialog id doubles as the
        /// key of its "do not show again" option, so each call site keeps its own suppression
        /// state.
        /// </summary>
        private static TaskDialogResult ShowTaskDialog(string message, string taskDialogId)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return TaskDialogResult.None;
            }

            TaskDialog td = new TaskDialog(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName())
            {
                MainIcon = TaskDialogIcon.TaskDialogIconInformation,
                Id = taskDialogId,
                TitleAutoPrefix = false,
                MainContent = message,
                CommonButtons = TaskDialogCommonButtons.Ok,
                DefaultButton = TaskDialogResult.Ok,
            };
            td.EnableDoNotShowAgain(taskDialogId, true,
                Ac.Mui.Localization.GetString("doNotShowAgainMessage", "Do not show me this message again"));
            return td.Show();
        }
    }
}
