/*
 * Prompts the user to pick four studs in a wall frame that is not an arc, then builds a bracing
 * group bounded by them. PromptToCreate chains four single-stud picks and hands the studs to
 * Create. Each later pick is narrowed by a filter built from an earlier stud's location direction.
 * Create builds a four-sided boundary, asks BraceGroupUpdater for the needed group and registers
 * it on the frame. It then creates and cuts the members, regenerates, fills beam formulas, sets
 * marks and persists the frame. Exceptions in both methods are swallowed and end as Cancelled or
 * false.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingBetweenFourCreator
    {
        private readonly UIDocument _uiDoc;

        public BracingBetweenFourCreator(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Autodesk.Revit.UI.Result PromptToCreate()
        {
            try
            {
                // The first pick also yields the wall and its frames, but the picks for stud3 and
                // stud4 overwrite wallAndFrames, so the frame and host passed to Create come from
                // the last pick.
                if (StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wallAndFrames) is { } stud1)
                {
                    // Arc walls are rejected before any further prompt is shown.
                    if (wallAndFrames.IsArc())
                        return Autodesk.Revit.UI.Result.Cancelled;

                    // The vector is the cross product of the first stud's location direction and
                    // the host's Fv normal.
                    var filter = new LocationLineNonParallelToVectorsFilter(stud1.GetVectorOfElementLocationCurve().CrossProduct(wallAndFrames.FrameHost.Fv.Normal));


                    // The second pick is limited to the first frame of the first picked wall, with
                    // the filter above.
                    if (StudSelectionManager.GetSingleStud(_uiDoc,
                        wallAndFrames.Frames.FirstOrDefault()!, filter) is { } stud2)
                    {
                        // The third and fourth picks share this filter, built from the second
                        // stud's location direction.
                        filter = new LocationLineNonParallelToVectorsFilter(stud2.GetVectorOfElementLocationCurve());
                        if (StudSelectionManager.GetSingleStud(_uiDoc, out wallAndFrames, filter) is { } stud3)
                        {
                            if (StudSelectionManager.GetSingleStud(_uiDoc, out wallAndFrames, filter) is { } stud4)
                            {
                                // Argument order makes stud1 and stud2 the sides, stud3 the bottom
                                // and stud4 the top.
                                if (Create(wallAndFrames.Frames.FirstOrDefault()!, wallAndFrames.FrameHost, stud1, stud2, stud3, stud4))
                                    return Autodesk.Revit.UI.Result.Succeeded;
                            }
                        }
                    }
                }
            }
            catch { }
            // Reached when any pick returns null, the wall is an arc, Create returns false, or an
            // exception is thrown.
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        /// <summary>
        /// Returns true when the group was built and either the short update is used or the full
        /// update was not cancelled, otherwise false.
        /// </summary>
        private bool Create(TotalFrame frame, FramingHost frameHost, FamilyInstance side1, FamilyInstance side2,
            FamilyInstance bottom, FamilyInstance top)
        {
            try
            {
                var doc = side1.Document;

                // The manager must exist before its Settings are read when computing the brace
                // group.
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());
                var boundary = new FourSidesBraceGroupBoundary(side1, side2, bottom, top);
                // Side boundaries are trimmed to the top and bottom in the host's Fv before the
                // group is computed.
                boundary.TrimSideBoundariesToTopBottom(frameHost.Fv);
                var brace = BraceGroupUpdater.GetNeededBraceGroup(boundary, frame, frameHost, frame.BracingGroupManager.Settings);

                // A group with no items creates nothing and falls through to return false.
                if (brace.Items.Any())
                {
                    frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());
                    
                    #region Creating BracingGroup

                    // Both symbols use the current layer width, and the nogging symbol stays null
                    // unless AddBridgingNogging is set.
                    FamilySymbol? symbol = brace.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    FamilySymbol? symbolAdditional = null;

                    if (brace.Settings.AddBridgingNogging)
                    {
                        symbolAdditional = brace.Settings.HorizontalType.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    }

                    // The group is registered on the manager before its members are created,
                    // marked and persisted.
                    frame.BracingGroupManager.Groups.Add(brace);

                    #endregion

                    var studSymbol = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc,
                            frame.LayerInfo.GetCurrentLayerWidth());

                    var braceUpdater = new BraceGroupUpdater(frame, frameHost, studSymbol);

                    // Members are created and then cut, and regeneration comes before formulas and
                    // marks are applied.
                    braceUpdater.CreateUpdate(brace, symbol, symbolAdditional);
                    braceUpdater.CutBraceGroup(brace);
                    DocumentRefreshUtils.RegenerateDocument(doc);

                    // Formulas are computed for both ends of every beam in the group, along the
                    // frame's start-to-end direction.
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

                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
