/*
 * Lets the user attach free-standing elements to a stud's frame as external additions, and detach
 * them again. An element qualifies if it is a non-frame line-based beam, a copied frame element or
 * a column. Adding uses the current selection or collects picks one by one. It then resolves a
 * single frame from a stud chosen through WallStudSelectionManager, registers every element on
 * that frame and persists the frame once on its host. Removal finds the frame and host from each
 * picked element itself, drops the element from the frame's added-element repository and persists
 * after each removal.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.SelectionFilter;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class AddFreeExternalFrameElementService
    {
        private readonly UIDocument _uiDoc;

        public AddFreeExternalFrameElementService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result PromtToAddExternalFreeFrameElement()
        {
            List<Element> elements = new List<Element>();
            // An element qualifies if any one of the three filters accepts it; the category filter
            // covers both structural and architectural columns.
            ISelectionFilter filter = new LogicalOrSelectionFilter(new NonFrameLineBasedBeamSelectionFilter(),
                new CopiedFrameElementFilter(),
                new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(
                    new[] { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Columns }, false, null));

            IList<Element> elementsFromSelection = SelectionUtils.GetElementsFromSelection(_uiDoc, filter);
            if (!elementsFromSelection.Any())
            {
                // With nothing preselected, picks are collected until the prompt returns null; an
                // element picked twice is kept once, compared by Id.
                while (true)
                {
                    Element singleSelected = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter, Ac.Mui.Localization.GetString("globalMessageSelectExternalSplitingElements"), true);
                    if (singleSelected == null)
                    {
                        break;
                    }
                    if (elements.All(x => x.Id != singleSelected.Id))
                    {
                        elements.Add(singleSelected);
                    }
                }
            }
            else
            {
                elements = (List<Element>)elementsFromSelection;
            }

            if (elements.Any())
            {
                // The target frame is chosen only after the elements, and only its first frame is
                // used; if no frame is resolved, nothing changes and the result is Cancelled.
                WallAndFrames wallAndFrames = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, false, false);
                if (wallAndFrames != null)
                {
                    TotalFrame frame = wallAndFrames.Frames[0];
                    foreach (Element copiedElement in elements)
                    {
                        AddExternalFreeElement(frame, wallAndFrames.FrameHost, copiedElement);
                    }
                    // A single persist after the loop writes all added elements to the host
                    // together.
                    frame.PersistOn(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer);
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// With customSingleSelected set, exactly one element is processed and no prompt is shown.
        /// Otherwise picking continues until a null pick, an element without frame or host, or any
        /// exception ends the loop. Returns Succeeded if at least one removal was persisted.
        /// </summary>
        public Result PromtToRemoveExternalFreeFrameElement(Element customSingleSelected = null,
            AddedExternalFreeFrameelementSelectionFilter externalAdditionalFilter = null)
        {
            externalAdditionalFilter = externalAdditionalFilter ?? new AddedExternalFreeFrameelementSelectionFilter();


            bool succesfull = false;
            while (true)
            {
                try
                {
                    Element single = customSingleSelected ?? SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element,
                        externalAdditionalFilter, Ac.Mui.Localization.GetString("globalMessageSelectExternalElement"), true);
                    if (single == null)
                    {
                        break;
                    }
                    // The frame comes from the filter instance, so a caller-supplied filter
                    // decides which frame a pick maps to.
                    TotalFrame frame = externalAdditionalFilter.GetFrame(single);
                    if (frame == null)
                    {
                        break;
                    }
                    FramingHost host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(single);
                    if (host == null)
                    {
                        break;
                    }

                    frame?.ExternalAdditionalFrameElements.AddedExternalFrameElements.Remove(single);
                    // Each removal is persisted at once, so earlier removals stay stored even if a
                    // later pick ends the loop.
                    frame.PersistOn(host, frame.LayerInfo.MainLayer);
                    succesfull = true;
                    if (customSingleSelected != null)
                    {
                        break;
                    }
                }
                catch
                {
                    break;
                }
            }


            if (succesfull)
            {
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Does nothing when the frame or its ExternalAdditionalFrameElements is null. The
        /// repository is created on first use, and the element is tagged as
        /// AddedExternalFreeFrameElement and stamped with the host's UniqueId through StudInfo.
        /// </summary>
        private static void AddExternalFreeElement(TotalFrame frame, FramingHost frameHost, Element copiedFrameElement)
        {
            if (frame?.ExternalAdditionalFrameElements != null)
            {
                if (frame.ExternalAdditionalFrameElements.AddedExternalFrameElements == null)
                {
                    frame.ExternalAdditionalFrameElements.AddedExternalFrameElements = new CopiedFrameElementsRepository();
                }
                frame.ExternalAdditionalFrameElements.AddedExternalFrameElements?.Add(copiedFrameElement,
                    StudType.AddedExternalFreeFrameElement);

                StudInfo.PersistOn(copiedFrameElement, frameHost.UniqueId, string.Empty);
            }
        }
    }
}
