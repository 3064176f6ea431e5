/*
 * Places or updates viewports on an existing sheet so that they follow a template sheet, working
 * through the template data's columns first and then its rows. For each group, the group's
 * template view is first placed or aligned to its template viewport. Its center is then measured
 * under a temporary crop box, and each view in the group is placed relative to that center. The
 * sheet's view list is re-read often because each placement changes it. Failures while aligning a
 * template view propagate to the caller, but failures for a single view in a group are swallowed
 * so the rest still run.
 */
#region Namespaces

using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Migrate2014;
using GarveDex.ElementUtils;
using Autodesk.Revit.DB;

#endregion

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class SheetViewCreator
    {
        /// <summary>
        /// The template sheet is only read, for viewport positions and types; every change is made
        /// to the existing sheet.
        /// </summary>
        private readonly ViewSheet _templateSheet;
        private readonly ViewSheet _existingSheet;
        /// <summary>
        /// Supplies the column and row groups, and tells whether a row view also sits in a column
        /// aligned to a view.
        /// </summary>
        private readonly SheetTemplateData _data;
        /// <summary>
        /// Read only for its sheet view alignment position, which is passed to each
        /// SheetViewAligner.
        /// </summary>
        readonly DefaultWorkShopmanager _workShopManager;



        /// <summary>
        /// Stores the arguments without checking them, so a null sheet fails only once a method
        /// uses it.
        /// </summary>
        public SheetViewCreator(ViewSheet sheetTemplate, ViewSheet existingSheet, SheetTemplateData data, DefaultWorkShopmanager workShopManager)
        {
            this._templateSheet = sheetTemplate;
            this._existingSheet = existingSheet;
            this._data = data;
            this._workShopManager = workShopManager;
        }



        /// <summary>
        /// Creates the update smart assemblies.
        /// </summary>
        /// <param name="assViews">The ass views.</param>
        /// <returns>List&lt;Autodesk.Revit.DB.View&gt;.</returns>
        public List<View> CreateUpdateSmartAssemblies(List<View> assViews)
        {
            // This snapshot tells whether each template view already has a viewport on the
            // existing sheet.
            var existingSheetViews = SheetUtilities.GetViewsOnSheet(this._existingSheet);
            foreach (ViewColumn vc in this._data.ColumnsOfViews)
            {
                // Groups with no views to apply are skipped entirely, template view included.
                if (vc?.ViewsToApplyTo != null && vc.ViewsToApplyTo.Count > 0)
                {
                    XYZ templateViewCenter = null;
                    if (vc.TemplateView != null)
                    {
                        // If the template view has no counterpart among assViews,
                        // templateViewCenter stays null. Views in the group are then created or
                        // copied but not moved.
                        View viewOnProjectDoc = assViews.GetEqualView(vc.TemplateView);
                        if (viewOnProjectDoc != null)
                        {
                            CreateUpdateViewportAlignTopLeftWithTemplate(existingSheetViews, vc.TemplateView, viewOnProjectDoc);
                            if (vc.ViewsToApplyTo?.Any() == true)
                                templateViewCenter = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(this._existingSheet, viewOnProjectDoc);
                        }
                    }
                    foreach (View vp in vc.ViewsToApplyTo)
                    {
                        // Re-read for each view, because the previous view may have just been
                        // placed on the sheet.
                        existingSheetViews = SheetUtilities.GetViewsOnSheet(this._existingSheet);
                        View viewOnProjectDoc = assViews.GetEqualView(vp);
                        if (viewOnProjectDoc != null)
                            CreateUpdateViewSmartAssemblies(existingSheetViews, vp, viewOnProjectDoc, vc.TemplateView != null, templateViewCenter);
                    }
                }
            }
            // Re-read after the column pass, so that views placed there count as existing and are
            // not placed again.
            existingSheetViews = SheetUtilities.GetViewsOnSheet(this._existingSheet);
            foreach (ViewColumn vr in this._data.RowsOfViews)
            {
                if (vr?.ViewsToApplyTo != null && vr.ViewsToApplyTo.Count > 0)
                {
                    XYZ templateViewCenter = null;
                    if (vr.TemplateView != null)
                    {
                        View viewOnProjectDoc = assViews.GetEqualView(vr.TemplateView);
                        if (viewOnProjectDoc != null)
                        {
                            CreateUpdateViewportAlignTopLeftWithTemplate(existingSheetViews, vr.TemplateView, viewOnProjectDoc);
                            if (vr.ViewsToApplyTo?.Any() == true)
                                templateViewCenter = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(this._existingSheet, viewOnProjectDoc);
                        }
                    }
                    foreach (View vp in vr.ViewsToApplyTo)
                    {
                        existingSheetViews = SheetUtilities.GetViewsOnSheet(this._existingSheet);
                        View viewOnProjectDoc = assViews.GetEqualView(vp);
                        if (viewOnProjectDoc != null)
                            CreateUpdateViewSmartAssemblies(existingSheetViews, vp, viewOnProjectDoc, vr.TemplateView != null, templateViewCenter, true, this._data.IsRowViewInColumnWithAlignToView(vp));
                    }
                }
            }
            // The returned list holds every view on the sheet after both passes, not only the ones
            // handled here.
            existingSheetViews = SheetUtilities.GetViewsOnSheet(this._existingSheet);
            return existingSheetViews;
        }



        /// <summary>
        /// Creates or updates the viewport align TL.
        /// </summary>
        /// <param name="sheetViews">The sheet views.</param>
        /// <param name="viewOnTemplateSheet">sheet on template.</param>
        /// <param name="neededViewOnSheet">The needed view on sheet.</param>
        private void CreateUpdateViewportAlignTopLeftWithTemplate(List<View> sheetViews, View viewOnTemplateSheet, View neededViewOnSheet)
        {
            // Exceptions are rethrown, so a failed template alignment ends the whole
            // CreateUpdateSmartAssemblies call.
            try
            {

                SheetViewAligner sheetViewAligner = new SheetViewAligner(this._existingSheet, this._templateSheet, this._workShopManager.AssemblyViewsConfig.SheetViewAlignmentPosition);


                // Matching is done against the template view, so an existing viewport is realigned
                // rather than duplicated.
                View newViewPortExists = sheetViews.GetEqualView(viewOnTemplateSheet);
                if (newViewPortExists == null)
                {
                    sheetViewAligner.CreateViewportAlignedWithTemplate(viewOnTemplateSheet, neededViewOnSheet);
                }
                else
                {
                    // Both viewports are looked up on their own sheets and the new one is moved to
                    // match the template's alignment position.
                    Viewport newViewPort = SheetUtilities.GetViewport(newViewPortExists, this._existingSheet);
                    Viewport templateViewPort = SheetUtilities.GetViewport(viewOnTemplateSheet, this._templateSheet);
                    sheetViewAligner.AlignViewPorts(newViewPort, templateViewPort);
                }
            }
            catch
            {
                throw;
            }
        }



        /// <summary>
        /// Creates or updates the view smart assemblies.
        /// </summary>
        /// <param name="sheetViews">The sheet views.</param>
        /// <param name="viewOnTemplateSheet">The view on template sheet.</param>
        /// <param name="neededViewOnSheet">The needed view on sheet.</param>
        private void CreateUpdateViewSmartAssemblies(List<View> sheetViews, View viewOnTemplateSheet, View neededViewOnSheet, bool applyTemplate,
            XYZ templateAlignedCenterWhenHugeCropBox, bool rowMode = false, bool viewIsAlreadyAlignedInOtherRowMode = false)
        {
            // Any exception is swallowed, which leaves this view wherever it was when the failure
            // happened.
            try
            {

                View newViewPortExists = sheetViews.GetEqualView(viewOnTemplateSheet);


                Viewport newViewPort = null;
                // create viewport location in sheet
                if (newViewPortExists == null)
                {
                    // Placed at the sheet origin only as a start; the position is set further
                    // down.
                    newViewPort = SheetViews.CreateViewInSheet(this._existingSheet, neededViewOnSheet, new UV(0, 0));
                }
                else
                {
                    newViewPort = SheetUtilities.GetViewport(neededViewOnSheet, this._existingSheet);
                }


                Viewport templateViewPort = SheetUtilities.GetViewport(viewOnTemplateSheet, this._templateSheet);
                // Type, scale, detail number and rotation are copied before any center is read,
                // because they change the viewport box.
                SheetViewAlignmentUtils.ChangeViewPortTypeAndCopyViewPortParameters(newViewPort, templateViewPort, neededViewOnSheet);

                // Regenerates so that GetBoxCenter returns the box after the copied parameters
                // take effect.
                DocumentRefreshUtils.RegenerateDocument(this._existingSheet.Document);
                UV uvTemplateAlignedCurrentSave = SheetViewAlignmentUtils.ToUV(templateViewPort.GetBoxCenter());
                XYZ newViewPortCenter = newViewPort.GetBoxCenter();


                if (applyTemplate)
                {
                    if (templateAlignedCenterWhenHugeCropBox != null)
                    {
                        // This view's center is measured under the same temporary crop box used
                        // for the group's template view.
                        XYZ viewCenter = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(this._existingSheet, neededViewOnSheet);
                        // Subtracting gives the offset between the view's measured center and its
                        // real box center. For example, a measured center of (4,3) and a box
                        // center of (3,2) give (1,1).
                        viewCenter -= newViewPortCenter; //Important, need to substract the uv as center of HUGE crop box not equal xyzmin + xyzmax/2
                        // With a template center of (10,5) and the (1,1) offset, the box center
                        // becomes (9,4), so the two measured centers line up.
                        XYZ correctViewCenterBasedOnExistingCrop = templateAlignedCenterWhenHugeCropBox - viewCenter;
                        if (rowMode == false)
                        {
                            // Column mode takes only X from the calculation and copies Y from the
                            // template viewport's center.
                            correctViewCenterBasedOnExistingCrop = new XYZ(correctViewCenterBasedOnExistingCrop.X, uvTemplateAlignedCurrentSave.V, 0);
                        }
                        else
                        {
                            if (viewIsAlreadyAlignedInOtherRowMode)
                            {
                                // The view was already placed by a column pass, so its current X
                                // is kept and only Y changes.
                                correctViewCenterBasedOnExistingCrop = new XYZ(newViewPortCenter.X, correctViewCenterBasedOnExistingCrop.Y, 0);
                            }
                            else
                            {
                                // Otherwise X comes from the template viewport's center.
                                correctViewCenterBasedOnExistingCrop = new XYZ(uvTemplateAlignedCurrentSave.U, correctViewCenterBasedOnExistingCrop.Y, 0);
                            }
                        }
                        newViewPort.SetBoxCenter(correctViewCenterBasedOnExistingCrop);
                    }



                }
                else
                {
                    // Without a template view, the viewport is centered where its template
                    // viewport is, keeping its own Z.
                    newViewPort.SetBoxCenter(new XYZ(uvTemplateAlignedCurrentSave.U, uvTemplateAlignedCurrentSave.V, newViewPortCenter.Z));
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
