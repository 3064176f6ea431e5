/*
 * Wraps Revit's interactive selection to get one stud, or a list of studs, through stud selection
 * filters that are often combined with filters tying the pick to a given frame, join or additional
 * element. Most overloads go through SelectionUtils: either a list-based call that uses the
 * current selection or prompts, or a single pick in the model that also reports the clicked point.
 * Some overloads also resolve the stud's framed host and frame into a WallAndFrames, and one
 * records the host type in GLOBAL_STATE. Exceptions raised inside the selection steps are caught,
 * and the caller gets null instead.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using Ac.Mui;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.ElementUtils.SelectionFilter;
using AdditionalElement = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection;

public static class StudSelectionManager
{

    /// <summary>Gets a single valid stud or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <returns>A single valid stud</returns>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc)
    {
        // Uses the stud prompt from Localization, whereas several other overloads read their
        // default prompt from FramingLocalizationUtils.
        return GetSingleStud(uiDoc, Localization.GetString("messageSelectStud"));
    }
    /// <summary>Gets a single valid stud or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <returns>A single valid stud</returns>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, string message)
    {
        try
        {
            ISelectionFilter filter = new StudSelectionFilter(true);
            List<FamilyInstance> selectedStuds = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, message);
            // Exactly one stud is the success case. No stud gives null silently, and more than one
            // gives null after an informational message.
            if (selectedStuds.Count == 1)
            {
                return selectedStuds[0];
            }

            //more than one stud selected
            if (selectedStuds.Count > 1)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information);
                return null;
            }

            return null;
        }
        catch
        {
            // ignored
        }

        return null;
    }

    /// <summary>
    /// Only builds the plain stud filter. Its construction is outside any try, because the catch
    /// lives in the overload it calls.
    /// </summary>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames frame, string message = "")
    {
        ISelectionFilter filter = new StudSelectionFilter(true);
        return GetSingleStud(uiDoc, out frame, filter, message);

    }



    /// <summary>Gets selected stud and framed host or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <param name="frame"></param>
    /// <returns>selected stud and framed host or null</returns>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames frame, ISelectionFilter filter, string message = "")
    {
        frame = null;
        try
        {
            // Null, empty or whitespace messages fall back to the localized stud prompt, so the
            // default "" from the overload above ends up here.
            if (string.IsNullOrWhiteSpace(message)) message = FramingLocalizationUtils.GetString("messageSelectStud");
            List<FamilyInstance> selectedStuds = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, message);
            if (selectedStuds.Count == 1)
            {
                // The frame is resolved before GLOBAL_STATE is updated, so the shared host type is
                // taken from this stud's frame. If resolution throws, frame stays null and null is
                // returned even though a stud was selected.
                frame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(selectedStuds[0]);
                GLOBAL_STATE.SetFrameHostType(frame);
                return selectedStuds[0];
            }

            //more than one stud selected
            if (selectedStuds.Count > 1)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information);
                return null;
            }

            return null;
        }
        catch
        {
            // ignored
        }

        return null;
    }

    /// <summary>Gets selected stud and xyz or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <param name="pickedPoint"></param>
    /// <returns>selected stud and xyz or null</returns>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint)
    {
        pickedPoint = null;
        try
        {
            ISelectionFilter filter = new StudSelectionFilter(true);
            // This path picks one element and reports the clicked location through pickedPoint. An
            // element that is not a FamilyInstance becomes null through the as cast.
            var e = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, FramingLocalizationUtils.GetString("messageSelectStudOrPlate"), out pickedPoint, true);
            return e as FamilyInstance;
        }
        catch (Exception)
        {
            // ignored
        }

        return null;
    }
    /// <summary>Gets a single valid stud from a given frame with the same model line Ids or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <param name="pickedPoint"></param>
    /// <returns>A single valid stud</returns>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, WallAndFrames frame, out XYZ pickedPoint)
    {
        pickedPoint = null;
        try
        {
            // Only Frames[0] is handed to the frame filter. A null frame or an empty Frames list
            // throws here, and the method returns null.
            ISelectionFilter multipleFramesFilter =
                new StudInNeededFrameSelectionFilter(frame.Frames[0],new StudSelectionFilter(true));
            var e = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, multipleFramesFilter, Localization.GetString("messageSelectStudOrPlate"), out pickedPoint, true);
            return e as FamilyInstance;
        }
        catch
        {
            // ignored
        }

        return null;
    }




    /// <summary>Prompts user to select a stud and gets the end of its location curve nearest to the picked point.</summary>
    /// <param name="uiDoc"></param>
    /// <param name="nearestLcEnd"></param>
    /// <returns>selected stud or null</returns>
    public static FamilyInstance GetSingleStudAndEnd(UIDocument uiDoc, out int nearestLcEnd)
    {
        nearestLcEnd = 0;
        try
        {
            ISelectionFilter filter = new StudSelectionFilter(true);
            // Picking is done directly rather than through SelectionUtils, so the Reference and
            // its GlobalPoint stay available. A cancelled pick throws, and that is swallowed,
            // leaving reference null.
            Reference reference = null;
            try
            {
                reference = uiDoc.Selection.PickObject(ObjectType.Element, filter, Localization.GetString("messageSelectStudForRidge"));
            }
            catch
            {
                // ignored
            }

            if (reference != null)
            {
                Element e = uiDoc.Document.GetElement(reference);
                if (e is not null)
                {
                    // Get Location curve of stud
                    Curve lc = e.GetLocationCurveCurve();
                    // Get nearest End to preselected point
                    nearestLcEnd = UtilsWallPlus.GetLocationCurveEndFromPoint(lc, reference.GlobalPoint);
                    // If the element is not a FamilyInstance, null is returned, but nearestLcEnd
                    // has already been set from it.
                    return e as FamilyInstance;
                }
            }
        }
        catch
        {
            // ignored
        }
        return null;
    }

    /// <summary>Gets a single valid stud in Wall-Join-and-Frame, or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <returns>A single valid stud</returns>
    public static FamilyInstance GetSingleStudInWallJoinAndFrame(Document doc, UIDocument uiDoc, out WallAndFrames frame, string promptMessage, bool clearPreselected = false)
    {
        // The clearing runs before the try, so an exception from it reaches the caller instead of
        // being swallowed.
        if (clearPreselected)
            SelectionUtils.ClearSelection(uiDoc);
        frame = null;
        try
        {
            // The base stud filter is passed into the join filter, so both decide which studs are
            // offered.
            ISelectionFilter filter = new StudInJoinSelectionFilter(new StudSelectionFilter(true));
            List<FamilyInstance> selectedStuds = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter,
                promptMessage);

            if (selectedStuds.Count == 1)
            {
                FramingHost framedHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(selectedStuds[0]);
                TotalFrame newFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(selectedStuds[0]);
                // The stud is still returned when either the host or the frame cannot be resolved,
                // so callers must check frame for null apart from the return value.
                if (framedHost != null && newFrame != null)
                {
                    // The frame is linked back to its host before being added, which the
                    // additional-element overload below does not do.
                    newFrame.FramingHost = framedHost;
                    frame = new WallAndFrames(framedHost);
                    frame.AddFrame(newFrame);
                }

                return selectedStuds[0];
            }

            //more than one stud selected
            if (selectedStuds.Count > 1)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information);
                return null;
            }

            return null;
        }
        catch
        {
            // ignored
        }

        return null;
    }







    /// <summary>Gets a single valid stud in a valid Additional and a valid Frame, or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <returns>A single valid stud</returns>
    public static FamilyInstance GetSingleStudInAdditionalAndFrame(UIDocument uiDoc, out WallAndFrames frame)
    {
        frame = null;
        try
        {
            // The base stud filter is passed into the additional-element filter together with
            // AdditionalElementType.Horizontal and two flags whose meaning is set by that filter.
            ISelectionFilter filter = new StudInAdditionalSelectionFilter(new StudSelectionFilter(true), false, AdditionalElement.AdditionalElementType.Horizontal, true);
            List<FamilyInstance> selectedStuds = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, Localization.GetString("messageSelectStudInAdditional"));
            if (selectedStuds.Count == 1)
            {
                FramingHost framedHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(selectedStuds[0]);
                TotalFrame newFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(selectedStuds[0]);
                if (framedHost != null && newFrame != null)
                {
                    frame = new WallAndFrames(framedHost);
                    frame.AddFrame(newFrame);
                }
                // As in the join overload, the stud is returned even when frame stayed null
                // because host or frame lookup failed.
                return selectedStuds[0];
            }

            //more than one stud selected
            if (selectedStuds.Count > 1)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleStud"), MessageBoxIcon.Information);
                return null;
            }

            return null;
        }
        catch
        {
            // ignored
        }
        return null;
    }
    /// <summary>Gets selected studs or prompts user to select one.</summary>
    /// <param name="uiDoc"></param>
    /// <param name="message"></param>
    /// <returns>selected studs or null</returns>
    public static List<FamilyInstance> GetSelectedStudsOrPrompt(UIDocument uiDoc, string? message = null)
    {
        // Starts as an empty list, so a failure returns empty rather than null, unlike the
        // single-stud overloads.
        List<FamilyInstance> studs = new();
        try
        {
            ISelectionFilter filter = new StudSelectionFilter(true);
            // Only null triggers the default prompt; an empty or whitespace message is passed
            // through, unlike the overloads that test IsNullOrWhiteSpace.
            if(message == null)
                message = Localization.GetString("messageSelectStud");
             studs = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, message);
            return studs;
        }
        catch (Exception)
        {
            // ignored
        }

        return studs;
    }

    public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame)
    {
        try
        {
            ISelectionFilter filter = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter(true));
            string studsOnPlateMessage = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
            // The clicked point is discarded; use an overload with an out XYZ when the click
            // location is needed.
            var e = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, studsOnPlateMessage, out XYZ pickedPoint, true);
            return e as FamilyInstance;
        }
        catch { }

        return null;
    }
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, ISelectionFilter filter, string message = null)
    {
        try
        {
            if(string.IsNullOrWhiteSpace(message))
                message = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
            // The caller's filter is paired with the stud filter in a LogicalAndSelectionFilter,
            // and that pair is nested inside the frame filter.
            ISelectionFilter selectionFilter = new StudInNeededFrameSelectionFilter(frame, new LogicalAndSelectionFilter(new StudSelectionFilter(true),filter));
            var e = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, selectionFilter, message, out XYZ pickedPoint, true);
            return e as FamilyInstance;
        }
        catch { }

        return null;
    }


    public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, out XYZ pickedPoint, string message, ISelectionFilter aditionalFilter)
    {
        pickedPoint = null;
        try
        {

            ISelectionFilter filter = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter(true));
            // Here the extra filter sits beside the frame filter in a LogicalAndSelectionFilter
            // built from a list, instead of being nested inside it as in the overload above.
            LogicalAndSelectionFilter localRefPointFilter = new(new List<ISelectionFilter> { filter, aditionalFilter });
            // The overload called here has its own catch, so this outer catch covers little more
            // than building the filters.
            return GetSingleStud(uiDoc, localRefPointFilter, out pickedPoint, message);
        }
        catch { }

        return null;
    }

    public static FamilyInstance GetSingleStud(UIDocument uiDoc, List<TotalFrame> frames, out XYZ pickedPoint, string message, ISelectionFilter aditionalFilter)
    {
        pickedPoint = null;
        try
        {

            // Same as the single-frame version, except that StudInNeededFramesSelectionFilter
            // receives the whole frames list.
            ISelectionFilter filter = new StudInNeededFramesSelectionFilter(frames, new StudSelectionFilter(true));
            LogicalAndSelectionFilter localRefPointFilter = new(new List<ISelectionFilter> { filter, aditionalFilter });
            return GetSingleStud(uiDoc, localRefPointFilter, out pickedPoint, message);
        }
        catch { }

        return null;
    }
    
    /// <summary>
    /// The frame-restricted point overloads end here. It adds no stud filter of its own, so the
    /// caller's filter alone decides what can be picked.
    /// </summary>
    public static FamilyInstance GetSingleStud(UIDocument uiDoc, ISelectionFilter selectionFilter, out XYZ pickedPoint, string message)
    {
        pickedPoint = null;
        try
        {
            var e = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, selectionFilter, message, out pickedPoint, true);
            // A picked element that is not a FamilyInstance yields null, while pickedPoint may
            // already hold the click.
            return e as FamilyInstance;
        }
        catch { }

        return null;
    }
}
