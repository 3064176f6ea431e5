/*
 * Removes the face-based detail instances tied to a picked stud or detail, inside one Revit
 * transaction, and hands the deletion to the owning frame's additional-details manager. Candidate
 * unique ids are gathered here. The manager deletes only the ids it has recorded for that frame,
 * so other face-based elements on the same host stay. Errors roll the transaction back; otherwise
 * the finally block commits it.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public static class AdditionalDetailsDeleter
    {
        public static void DeleteOnVertical(UIDocument uiDoc, FamilyInstance element)
        {
            var transaction = new Transaction(uiDoc.Document, "Delete");

            try
            {
                transaction.Start();

                // Resolves the frame from the stud. A null result ends the call, and the finally
                // block then commits the still-empty transaction.
                var totalFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element, null);

                if (totalFrame == null)
                    return;

                var potentialElementsForDeletion = new List<string>();

                // A face-based element is itself a detail, so every face-based instance of the
                // same type on its host is collected. Picking one detail therefore removes all its
                // same-type siblings.
                if(element.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face)
                {
                    var wall = element.GetHost() as FamilyInstance;

                    if (wall != null)
                    {
                        wall.GetHostedElements(ElementInfoCS.GetHostElement, false).OfType<FamilyInstance>().
                            Where(x => x.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face).
                            Where(x => x.Symbol.Id == element.Symbol.Id).
                            ToList().
                            ForEach(x => potentialElementsForDeletion.Add(x.UniqueId));
                    }
                }
                else
                {
                    // Otherwise the element is treated as the stud, and all face-based instances
                    // hosted on it become candidates.
                    element.
                        GetHostedElements(ElementInfoCS.GetHostElement, false).
                        OfType<FamilyInstance>().
                        Where(x => x.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face)
                        .ToList()
                        .ForEach(x => potentialElementsForDeletion.Add(x.UniqueId));
                }

                totalFrame.AdditionalElementsManager?.DeleteAdditionalDetails(uiDoc.Document, potentialElementsForDeletion);

                DocumentRefreshUtils.RefreshActiveView(uiDoc);
            }
            catch
            {
                // After the rollback the status is no longer Started, so the finally block skips
                // the commit.
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();
            }
            finally
            {
                try
                {
                    if (transaction.GetStatus() == TransactionStatus.Started)
                        transaction.Commit();
                }
                catch { }
            }
        }
    }
}
