/*
 * Prompts for two studs in a wall frame that is not an arc and builds a bracing group between
 * them. It follows the same creation steps as the four-stud creator: boundary, needed group,
 * registration, member creation and cutting, regeneration, formulas, marks and persistence.
 * CreateBracingBetweenTwo is public, so it can run without prompts for a frame and host the caller
 * supplies. Its exceptions are shown in a message box rather than swallowed, while those in the
 * prompt method still end as Cancelled.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.Extentions.Utilities;
using System;
using System.Linq;
using UIDocument = Autodesk.Revit.UI.UIDocument;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingBetweenTwoCreator
    {
        private readonly UIDocument _uiDoc;

        public BracingBetweenTwoCreator(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Autodesk.Revit.UI.Result PromptToCreateBracingBetweenTwo()
        {
            try
            {
                // The first pick supplies the wall, frame and host used for the rest of the
                // command.
                if (StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wallAndFrames) is { } stud1)
                {
                    if (wallAndFrames.IsArc())
                        return Autodesk.Revit.UI.Result.Cancelled;

                    // The second pick is limited to the first frame of the picked wall and uses no
                    // direction filter.
                    if (StudSelectionManager.GetSingleStud(_uiDoc,
                        wallAndFrames.Frames.FirstOrDefault()!) is { } stud2)
                    {
                        if (CreateBracingBetweenTwo(wallAndFrames.Frames.FirstOrDefault()!,
                            wallAndFrames.FrameHost, stud1, stud2))
                            return Autodesk.Revit.UI.Result.Succeeded;
                    }
                }  
            }
            catch { }
            return Autodesk.Revit.UI.Result.Cancelled;
        }


        /// <summary>
        /// Returns true when the group was built and either the short update is used or the full
        /// update was not cancelled, otherwise false.
        /// </summary>
        public bool CreateBracingBetweenTwo(TotalFrame frame, FramingHost frameHost, FamilyInstance stud1, FamilyInstance stud2)
        {
            try
            {
                var doc = stud1.Document;

                // The manager must exist before its Settings are read below.
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());
                // A two-stud boundary is used as given, with no top or bottom trimming.
                var boundary = new BraceGroupBoundary(stud1, stud2);

                var brace = BraceGroupUpdater.GetNeededBraceGroup(boundary, frame, frameHost, frame.BracingGroupManager.Settings);

                // A group with no items creates nothing and returns false.
                if (brace.Items.Any())
                {
                    frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                    #region Creating BraceGroup

                    // Both symbols use the current layer width, and the nogging symbol is resolved
                    // only when AddBridgingNogging is set.
                    FamilySymbol? symbol = brace.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    FamilySymbol? symbolAdditional = null;

                    if (brace.Settings.AddBridgingNogging)
                    {
                        symbolAdditional = brace.Settings.HorizontalType.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    }

                    // The group is registered on the manager before its members exist.
                    frame.BracingGroupManager.Groups.Add(brace);

                    #endregion

                    var studSymbol = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc,
                            frame.LayerInfo.GetCurrentLayerWidth());

                    var braceUpdater = new BraceGroupUpdater(frame, frameHost, studSymbol);

                    // Members are created first, then cut, then the document is regenerated before
                    // formulas are filled.
                    braceUpdater.CreateUpdate(brace, symbol, symbolAdditional);

                    braceUpdater.CutBraceGroup(brace);
                    DocumentRefreshUtils.RegenerateDocument(doc);

                    // Formulas cover both ends of every beam in the group, along the frame's
                    // start-to-end direction.
                    BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, frame,
                        brace.GetAllBeams(_uiDoc.Document), frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                        CalculateFormulasForEnds.Both);

                    FrameMarker.GetFrameMarker(frame, frameHost).SetBraceGroupsMarks(frame);

                    // The frame is persisted on the host's main layer before the optional full
                    // update.
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);

                    // Если short update недоступен, полный пересчёт
                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                    {
                        // UpdateFrame tells whether the user cancelled the update.
                        return !FramingUpdater.GetUpdaterForFrame(frameHost, frame)
                        .UpdateFrame(frame);
                    }

                    // With the short update enabled, success is reported without a full
                    // recalculation.
                    return true;

                }
            }
            catch (Exception ex)
            {
                // The exception message is shown as an error, and the method then returns false.
                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
