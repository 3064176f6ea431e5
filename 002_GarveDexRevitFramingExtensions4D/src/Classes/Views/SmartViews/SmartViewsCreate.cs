/*
 * Builds Revit views for a set of framing hosts from a smart-view configuration: isometric 3D
 * views, plan views or detail sections, and optionally a rotated callout for each plan or section.
 * CreateSmartViews walks the qualifying config items, gets a section box from
 * DetailViewSectionBoxCalculator, creates ViewNumber + 1 views per item, then sets crop, name,
 * config settings and isolation, and appends each view to the caller's list. It works inside a
 * transaction the caller has already started, committing and restarting it after each view. A user
 * cancel through Progress therefore rolls back only the work done since the last commit. For
 * callouts, CalloutCreationLogic commits that transaction so RotateViewCrobbox can run its own
 * transaction group and transaction, then restarts it. Set3DViewCropRegion sizes isometric crop
 * boxes from the projection in GetProjectedSizeFor45RotatedCamera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.ElementExtentions;
using GarveDex.CollectionExtensions;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
    public class SmartViewsCreate : DetailViewMakeshiftAssemblyControllerBase
    {
        /// <summary>
        /// Backing field for the lazily created category helper; stays null until the property
        /// below is first read.
        /// </summary>
        private ViewSelectedElementsBuiltInCategories _viewSelectedElementsBuiltInCategories;

        /// <summary>
        /// Creates the helper on first read, so a run that never isolates by category never builds
        /// one; the setter can replace or clear it, and a cleared value is rebuilt on the next
        /// read.
        /// </summary>
        private ViewSelectedElementsBuiltInCategories ViewSelectedElementsBuiltInCategories
        {
            get
            {
                if (_viewSelectedElementsBuiltInCategories == null)
                {
                    _viewSelectedElementsBuiltInCategories = new ViewSelectedElementsBuiltInCategories();
                }

                return _viewSelectedElementsBuiltInCategories;
            }
            set { _viewSelectedElementsBuiltInCategories = value; }
        }

        public SmartViewsCreate(UIDocument uiDoc) : base(uiDoc)
        {
        }

        /// <summary>
        /// Sets the crop box of an isometric view to the screen-space size of the section box,
        /// centred on the crop origin. Only Min and Max are changed; the crop box's own transform
        /// is kept because the existing box is edited and assigned back.
        /// </summary>
        private static void Set3DViewCropRegion(View3D view3D, BoundingBoxXYZ view3dSectionBox)
        {
            var sizeX = view3dSectionBox.Max.X - view3dSectionBox.Min.X;
            var sizeY = view3dSectionBox.Max.Y - view3dSectionBox.Min.Y;
            var sizeZ = view3dSectionBox.Max.Z - view3dSectionBox.Min.Z;
            var view3DCrobBoxOld = view3D.CropBox;
            // Example: a 2 × 2 × 1 section box gives width ≈ 2.8284 and height ≈ 2.4493, so the
            // crop spans about ±1.4142 horizontally and ±1.2247 vertically.
            var result = GetProjectedSizeFor45RotatedCamera(sizeX, sizeY, sizeZ);
            double offsetPlane = 0.00;
            // The crop Z range collapses to 0..0 here; only the in-plane extent is driven by the
            // section box size.
            var view3dCrobBoxMin = new XYZ(-result.width / 2 - offsetPlane, -result.height / 2 - offsetPlane, 0.0);
            var view3dCrobBoxMax = new XYZ(result.width / 2 + offsetPlane, result.height / 2 + offsetPlane, 0.0);
            view3DCrobBoxOld.Min = view3dCrobBoxMin;
            view3DCrobBoxOld.Max = view3dCrobBoxMax;
            view3D.CropBox = view3DCrobBoxOld;
        }

        /// <summary>
        /// Estimates the on-screen width and height of an axis-aligned box seen by the isometric
        /// camera used in CreateSmartViews. Each box edge is projected onto the camera's right and
        /// up axes, and absolute values are summed, so the result does not depend on sign. vx, vy
        /// and wz match, to four places, the up direction components set on that isometric view.
        /// </summary>
        public static (double width, double height) GetProjectedSizeFor45RotatedCamera(double sizeX, double sizeY, double sizeZ)
        {
            double cos45 = Math.Cos(45.0 * Math.PI / 180.0);
            var ux = cos45;
            var vx = 0.4082;
            var vy = 0.4082;
            var wz = 0.8165;
            // Width uses only X and Y because the camera's right axis has no Z part. Example:
            // sizeX = 2, sizeY = 2 gives 2·0.7071 + 2·0.7071 ≈ 2.8284.
            var width = Math.Abs(sizeX * ux) + Math.Abs(sizeY * ux);
            // Height takes part of every axis. Example: 2, 2, 1 gives 0.8164 + 0.8164 + 0.8165 ≈
            // 2.4493.
            var height = Math.Abs(sizeX * vx) + Math.Abs(sizeY * vy) + Math.Abs(sizeZ * wz);
            return (width, height);
        }

        /// <summary>
        /// When either isolation mode is on, cropping is switched off and the crop region hidden,
        /// so isolated elements are not clipped by the crop box computed for the whole set.
        /// </summary>
        private static void SetCropRegionForIsolationLogic(SmartViewConfig viewConfig, View section)
        {
            if (viewConfig.IsolateSelected || viewConfig.IsolateSelectedCategories)
            {
                section.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).SetParameterValue(false);
                section.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).SetParameterValue(false);
            }
        }

        /// <summary>
        /// Creates a callout on the given plan or section and rotates its crop box to the
        /// configured rotation. It returns null when no rotation is asked for or no transaction is
        /// given. On every other path the passed transaction is committed and restarted, so the
        /// caller must hand in a started transaction and gets it back started. If calloutToRotate
        /// is given, no new callout is created and that view is rotated instead.
        /// </summary>
        public static View CalloutCreationLogic(Transaction tr, FramingHost framingHost, SmartViewConfigItem c, ElementInDetailViewGabarits gabarits, BoundingBoxXYZ viewSectionBox, ElementId detailViewId, View section, View calloutToRotate = null, bool rotateSlopedElements = false)
        {
            if (c.ViewSectionRotationType == ViewSectionRotation.Unrotated || tr == null)
            {
                return null;
            }

            // The callout rectangle is centred on gabarits.Origin with half the section box size
            // on each side, measured along the host view's right and up directions.
            var sizeX = viewSectionBox.Max.X - viewSectionBox.Min.X;
            var sizeY = viewSectionBox.Max.Y - viewSectionBox.Min.Y;
            var p1DrawingCoord = gabarits.Origin - section.RightDirection * (sizeX / 2) - section.UpDirection * (sizeY / 2);
            var p2DrawingCoord = gabarits.Origin + section.RightDirection * (sizeX / 2) + section.UpDirection * (sizeY / 2);
            // For a quarter turn the extents swap so the rectangle already fits the part after
            // rotation. Example: sizeX = 4, sizeY = 2 gives ±2 right and ±1 up unrotated, but ±1
            // right and ±2 up for Rotate90.
            if (c.ViewSectionRotationType == ViewSectionRotation.Rotate90 ||
                c.ViewSectionRotationType == ViewSectionRotation.Rotate90CounterClockwise)
            {
                p1DrawingCoord = gabarits.Origin - section.RightDirection * (sizeY / 2) - section.UpDirection * (sizeX / 2);
                p2DrawingCoord = gabarits.Origin + section.RightDirection * (sizeY / 2) + section.UpDirection * (sizeX / 2);
            }

            View callout;
            // With rotateSlopedElements, a line-based host that has a non-zero slope, or any view
            // that is not top-based, inverts the swap chosen above: unrotated items get swapped
            // extents, quarter-turn items get the plain ones.
            if (rotateSlopedElements)
            {
                double angleDirectFrame = 0;
                if ((framingHost.DirectFrameHost as Element).IsLineBasedElement())
                {
                    var finalElemPts = ((framingHost.DirectFrameHost.Location as LocationCurve).Curve as Curve).EndPoints();
                    var directElemDirVector = VectorUtils.Get2DVector(finalElemPts.Last(), finalElemPts.First());
                    angleDirectFrame = AngleUtils.SlopeAngle(finalElemPts.Last() - finalElemPts.First());
                }

                if (angleDirectFrame != 0 || !AssemblyViewTypeUtiltes.IsTopBasedView(c.AssemblieViewType))
                {
                    p1DrawingCoord = gabarits.Origin - section.RightDirection * (sizeY / 2) - section.UpDirection * (sizeX / 2);
                    p2DrawingCoord = gabarits.Origin + section.RightDirection * (sizeY / 2) + section.UpDirection * (sizeX / 2);
                    if (c.ViewSectionRotationType == ViewSectionRotation.Rotate90 ||
                        c.ViewSectionRotationType == ViewSectionRotation.Rotate90CounterClockwise)
                    {
                        p1DrawingCoord = gabarits.Origin - section.RightDirection * (sizeX / 2) - section.UpDirection * (sizeY / 2);
                        p2DrawingCoord = gabarits.Origin + section.RightDirection * (sizeX / 2) + section.UpDirection * (sizeY / 2);
                    }
                }
            }

            // Committing before the rotation is needed because RotateViewCrobbox opens its own
            // transaction group and transaction, which Revit does not allow while another
            // transaction is open.
            callout = calloutToRotate ?? ViewSection.CreateCallout(framingHost.Document, section.Id, detailViewId, p1DrawingCoord, p2DrawingCoord);
            tr.Commit();
            RotateViewCrobbox(framingHost.Document, callout, c.ViewSectionRotationType, gabarits.Origin);
            tr.Start();
            return callout;
        }

        /// <summary>
        /// Rotates a view's crop box about an axis through rotateAxisPoint along the view
        /// direction. The crop box element is found first, then rotated in its own transaction, so
        /// no transaction may be open on the document when this is called. Rotate90 uses +π/2,
        /// Rotate90CounterClockwise uses −π/2 and Rotate180 uses π; any other value leaves the
        /// angle at 0.
        /// </summary>
        public static void RotateViewCrobbox(Document doc, View view, ViewSectionRotation ViewSectionRotationType, XYZ rotateAxisPoint)
        {
            double angle = 0.0;
            Element cropBoxElement = null;
            // The crop box element has no direct handle, so it is found by difference. The ids
            // visible in the view are collected with the crop box hidden, the crop box is shown,
            // and the first element not in the earlier set is taken.
            using (TransactionGroup t = new TransactionGroup(doc))
            {
                t.Start("Temp to find crop box element");
                using (Transaction tt = new Transaction(doc, "Temp to find crop box element"))
                {
                    tt.Start();
                    view.CropBoxVisible = false;
                    tt.Commit();
                    var filteredElementsBefore = new FilteredElementCollector(doc, view.Id).ToElementIds();
                    tt.Start();
                    view.CropBoxVisible = true;
                    tt.Commit();
                    var filteredElements = new FilteredElementCollector(doc, view.Id);
                    filteredElements.Excluding(filteredElementsBefore);
                    cropBoxElement = filteredElements.FirstElement();
                }

                // Rolling back the group undoes both visibility toggles, so the view's crop box
                // visibility is left as it was. The found element reference is still used for the
                // rotation below.
                t.RollBack();
            }

            using (Transaction trr = new Transaction(doc))
            {
                var rotateAxis = Line.CreateBound(rotateAxisPoint, rotateAxisPoint + view.ViewDirection);
                trr.Start("Rotate crop box element");
                switch (ViewSectionRotationType)
                {
                    case ViewSectionRotation.Rotate90:
                        angle += Math.PI / 2;
                        break;
                    case ViewSectionRotation.Rotate90CounterClockwise:
                        angle += -Math.PI / 2;
                        break;
                    case ViewSectionRotation.Rotate180:
                        angle += Math.PI;
                        break;
                }

                ElementTransformUtils.RotateElement(doc, cropBoxElement.Id, rotateAxis, angle);
                trr.Commit();
            }
        }

        /// <summary>
        /// Builds the parent view's new name: the section name, " - ", and the localized
        /// "globalCaptionParent" caption (empty default if the key is not found).
        /// </summary>
        public static string CalloutName(string sectionName)
        {
            return sectionName + " - " + FramingLocalizationUtils.GetString("globalCaptionParent", "");
        }

        /// <summary>
        /// Creates the smart views for every config item that passes the creation filters and has
        /// no equal view already in allViews. New views are appended to allViews, so repeated calls
        /// with the same list skip views already made. The first host in lFramingHost supplies the
        /// document and naming host. tr must be a started transaction, because every branch commits
        /// and restarts it. If the user cancels, the open part is rolled back and the method
        /// returns with tr not started.
        /// </summary>
        public void CreateSmartViews(ref List<View> allViews, SmartViewConfig viewConfig, List<FramingHost> lFramingHost, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, bool useForStackElementViews = false, string customViewName = null, FramingHost stackViewFv = null, Transaction tr = null, List<Element> selected = null)
        {
            try
            {
                // With an empty host list or null config, nothing is created and the method
                // returns normally.
                var p = lFramingHost.FirstOrDefault();
                // Caches the plan view family type across config items, so the lookup is repeated
                // only when an item names a different template id.
                ViewFamilyType vt1 = null;
                if (viewConfig != null && p != null)
                {
                    // Both filters run for each item. An item must be creatable as a normal or
                    // free section view, and must also be creatable for the given frame layers.
                    foreach (var c in viewConfig.AssemblyViewConfigItems.Where(x => x.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView)).Where(x => x.IsCreateView(fltFrames, WorkshopViewType.FreeSectionView, true)))
                    {
                        try
                        {
                            c.CropRegionVisible = viewConfig.CropRegionVisible;
                            string framingHostSet = null;
                            if (customViewName != null) framingHostSet = customViewName;
                            // Duplicate check: an item whose equivalent view is already in
                            // allViews is skipped entirely, including its extra copies from
                            // ViewNumber.
                            if (UniqueComparer.GetEqualView(allViews, c) == null)
                            {
                                if (c.AssemblieViewType.IsSectionView() || c.AssemblieViewType == RevitAssemblyViewType.Unknown || c.AssemblieViewType == RevitAssemblyViewType.AssemblyViewOnSheet)
                                {
                                    c.SetDoc(p.DirectFrameHost.Document);
                                    View3D iso;
                                    // Unknown view type yields isometric 3D views. The first 3D
                                    // view family type in the document is used for every copy.
                                    if (c.AssemblieViewType == RevitAssemblyViewType.Unknown)
                                    {
                                        var threeDViewFamilyType = new FilteredElementCollector(p.Document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(x => x.ViewFamily == ViewFamily.ThreeDimensional);
                                        // Each item makes ViewNumber + 1 views; for example
                                        // ViewNumber 0 gives one view and 2 gives three.
                                        for (int ind = 0; ind < (int)c.ViewNumber + 1; ind++)
                                        {
                                            iso = View3D.CreateIsometric(p.Document, threeDViewFamilyType.Id);
                                            // The section box is recomputed for every copy here,
                                            // unlike the detail branch below, which computes it
                                            // once before its loop.
                                            var sectionBox = DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(viewConfig, c, lFramingHost, out var gabarits, false, useForStackElementViews, stackViewFv);
                                            iso.SetSectionBox(sectionBox);
                                            // The camera looks along (1, 1, −1)/√3 from just
                                            // beyond the section box origin, with an up vector
                                            // perpendicular to it.
                                            // GetProjectedSizeFor45RotatedCamera relies on this
                                            // same camera when sizing the crop.
                                            var directionTo3dView = new XYZ(0.577350269189626, 0.577350269189626, -0.577350269189626);
                                            var upDirection3dView = new XYZ(0.408248290463863, 0.408248290463863, 0.816496580927726);
                                            var viewOrientation3D1 =
                                                new ViewOrientation3D(sectionBox.Transform.Origin + directionTo3dView, upDirection3dView, directionTo3dView);
                                            iso.SetOrientation(viewOrientation3D1);
                                            Set3DViewCropRegion(iso, sectionBox);
                                            var cropBBox = iso.CropBox;
                                            // Crop settings from the host and item are applied to
                                            // a copy of the crop box, which is then assigned back;
                                            // edits to the copy only take effect through that
                                            // assignment.
                                            CopyCropSettingsFrom(p, c, cropBBox);
                                            iso.CropBox = cropBBox;
                                            iso.IsSectionBoxActive = true;
                                            c.SetViewByConfig(iso, viewConfig, null, c);
                                            SetViewNameWithTryCounter(viewConfig.DetailViewNameSettings, p.DirectFrameHost, c, iso, framingHostSet);
                                            List<BuiltInCategory> elementsOfCategoryToKeep = null;
                                            if (viewConfig.IsolateSelectedCategories)
                                            {
                                                elementsOfCategoryToKeep = ViewSelectedElementsBuiltInCategories.GetSelectionCategoriesCached(selected);
                                            }
                                            // Isolation runs after naming and configuration. When
                                            // category isolation is on, the categories kept come
                                            // from the current selection.
                                            IsolateElementLogic.DoIsolationLogic(iso, viewConfig, lFramingHost.Select(x => x.DirectFrameHost), elementsOfCategoryToKeep);
                                            allViews.Add(iso);
                                            // Committing after each view keeps finished views if a
                                            // later one fails or the user cancels. The restart
                                            // leaves tr open for the next step.
                                            tr.Commit();
                                            tr.Start();
                                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                                            {
                                                tr.RollBack();
                                                return;
                                            }
                                        }
                                    }
                                    else if (c.AssemblieViewType == RevitAssemblyViewType.AssemblyViewOnSheet)
                                    {
                                        // Reloads the plan view type only when the item's template
                                        // id differs from the cached one. If that id does not
                                        // resolve to a ViewFamilyType, the first floor plan family
                                        // type in the document is used.
                                        if (vt1 == null || vt1.Id.IntOrLong() != c.ViewTypeTemplate.RevitElementId.IntOrLong())
                                        {
                                            vt1 = CollectorUtils.GetElement(p.Document, c.ViewTypeTemplate.RevitElementId) as ViewFamilyType;
                                            if (vt1 == null || vt1.Id == ElementId.InvalidElementId)
                                            {
                                                vt1 = new FilteredElementCollector(p.Document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(x => x.ViewFamily == ViewFamily.FloorPlan);
                                            }
                                        }

                                        for (int i = 0; i < (int)c.ViewNumber + 1; i++)
                                        {
                                            // Stack-element runs take the level from the stack
                                            // host; otherwise from the first host. With no level
                                            // on the host, the first Level in the document is
                                            // used.
                                            var lvh = useForStackElementViews ? stackViewFv.DirectFrameHost : p.DirectFrameHost;
                                            var level = lvh.GetLevel() ?? new FilteredElementCollector(p.Document).OfClass(typeof(Level)).Cast<Level>().FirstOrDefault();
                                            var viewPlan = ViewPlan.Create(p.Document, vt1.Id, level.Id);
                                            var vt = viewPlan.GetTransform();
                                            var planFramingHosts = new List<FramingHost>();
                                            // Each host is copied with frame vectors taken from
                                            // the new plan's transform, so the section box is
                                            // computed in the plan's own axes. The original hosts
                                            // keep their vectors.
                                            lFramingHost.ForEachExt(x => planFramingHosts.Add(new FramingHost(x.DirectFrameHost)
                                            {
                                                Document = x.Document,
                                                Fv = FrameVectors.Create(vt.BasisZ, vt.BasisX, vt.BasisY)
                                            }));
                                            // In stack mode the stack host's own vectors are
                                            // overwritten with the plan's axes, since the box
                                            // calculator reads them for that host.
                                            if (useForStackElementViews) stackViewFv.Fv = FrameVectors.Create(vt.BasisZ, vt.BasisX, vt.BasisY);
                                            var sectionBox = DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(viewConfig, c, planFramingHosts, out var gabarits, false, useForStackElementViews, stackViewFv);
                                            // The section box is moved by its transform origin
                                            // before being used as the plan crop box, since only
                                            // Min and Max are assigned to the crop box.
                                            var sectionBoxOrigin = sectionBox.Transform.Origin;
                                            sectionBox.Min += sectionBoxOrigin;
                                            sectionBox.Max += sectionBoxOrigin;
                                            CopyCropSettingsFrom(p, c, sectionBox);
                                            viewPlan.CropBox = sectionBox;
                                            SetCropRegionForIsolationLogic(viewConfig, viewPlan);
                                            c.SetViewByConfig(viewPlan, viewConfig, null, c);
                                            SetViewNameWithTryCounter(viewConfig.DetailViewNameSettings, p.DirectFrameHost, c, viewPlan, framingHostSet);

                                            new ViewSectionRotater().FlipSectionViewer180(viewPlan);
                                            new ViewSectionRotater().FlipSectionViewer180(viewPlan);
                                            // The callout is created on the plan with the plan
                                            // view type id as its parent reference.
                                            if (c.ViewSectionRotationType != ViewSectionRotation.Unrotated && tr != null)
                                            {
                                                var callout = CalloutCreationLogic(tr, p, c, gabarits, sectionBox, vt1.Id, viewPlan, null,
                                                    c.RotateSlopedElements);
                                                if (callout != null)
                                                {
                                                    c.SetViewByConfig(callout, viewConfig, null, c);
                                                    // The parent is renamed first so its name is free
                                                    // for the callout; Revit view names must be unique,
                                                    // so the callout keeps the name users expect for the
                                                    // view.
                                                    var originalName = viewPlan.Name;
                                                    viewPlan.Name = CalloutName(viewPlan.Name);
                                                    callout.Name = originalName;
                                                    allViews.Add(callout);
                                                    List<BuiltInCategory> elementsOfCategoryToKeep2 = null;
                                                    if (viewConfig.IsolateSelectedCategories)
                                                    {
                                                        elementsOfCategoryToKeep2 = ViewSelectedElementsBuiltInCategories.GetSelectionCategoriesCached(selected);
                                                    }
                                                    IsolateElementLogic.DoIsolationLogic(callout, viewConfig, lFramingHost.Select(x => x.DirectFrameHost), elementsOfCategoryToKeep2);
                                                }
                                            }

                                            List<BuiltInCategory> elementsOfCategoryToKeep = null;
                                            if (viewConfig.IsolateSelectedCategories)
                                            {
                                                elementsOfCategoryToKeep = ViewSelectedElementsBuiltInCategories.GetSelectionCategoriesCached(selected);
                                            }
                                            // With isolation on, the pending crop and callout
                                            // changes are committed before the plan itself is
                                            // isolated.
                                            if (viewConfig.IsolateSelected || viewConfig.IsolateSelectedCategories)
                                            {
                                                tr.Commit();
                                                tr.Start();
                                            }
                                            IsolateElementLogic.DoIsolationLogic(viewPlan, viewConfig, lFramingHost.Select(x => x.DirectFrameHost), elementsOfCategoryToKeep);
                                            allViews.Add(viewPlan);
                                            // Each plan is committed on its own, and a cancel
                                            // rolls back only what was done since this commit.
                                            tr.Commit();
                                            tr.Start();
                                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                                            {
                                                tr.RollBack();
                                                return;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For other section types the box and detail view type are
                                        // computed once and shared by all ViewNumber + 1 copies,
                                        // so the copies are identical apart from their names.
                                        var sectionBox = DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(viewConfig, c, lFramingHost, out var gabarits, false, useForStackElementViews, stackViewFv);
                                        var detailViewTypeId = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(p.Document);
                                        for (int i = 0; i < (int)c.ViewNumber + 1; i++)
                                        {
                                            // A null result skips the copy without stopping the
                                            // loop.
                                            var viewSection = ViewSection.CreateDetail(p.Document, detailViewTypeId, sectionBox);
                                            if (viewSection != null)
                                            {
                                                SetCropRegionForIsolationLogic(viewConfig, viewSection);
                                                SetViewNameWithTryCounter(viewConfig.DetailViewNameSettings, p.DirectFrameHost, c, viewSection, framingHostSet);
                                                new ViewSectionRotater().FlipSectionViewer180(viewSection);
                                                new ViewSectionRotater().FlipSectionViewer180(viewSection);
                                                if (c.ViewSectionRotationType != ViewSectionRotation.Unrotated && tr != null)
                                                {
                                                    var callout = CalloutCreationLogic(tr, p, c, gabarits, sectionBox, detailViewTypeId, viewSection, null,
                                                        c.RotateSlopedElements);
                                                    if (callout != null)
                                                    {
                                                        c.SetViewByConfig(callout, viewConfig, null, c);
                                                        // Same rename order as in the plan branch: the
                                                        // parent takes the suffixed name and the callout
                                                        // takes the original.
                                                        var originalName = viewSection.Name;
                                                        viewSection.Name = CalloutName(viewSection.Name);
                                                        callout.Name = originalName;
                                                        allViews.Add(callout);
                                                        List<BuiltInCategory> elementsOfCategoryToKeep2 = null;
                                                        if (viewConfig.IsolateSelectedCategories)
                                                        {
                                                            elementsOfCategoryToKeep2 = ViewSelectedElementsBuiltInCategories.GetSelectionCategoriesCached(selected);
                                                        }
                                                        IsolateElementLogic.DoIsolationLogic(callout, viewConfig, lFramingHost.Select(x => x.DirectFrameHost), elementsOfCategoryToKeep2);
                                                    }
                                                }

                                                allViews.Add(viewSection);
                                                // Links the new section to the first host, and
                                                // applies the item's settings to the section only
                                                // after its callout exists.
                                                PersistLinkBetweenViewAndElement(p.DirectFrameHost, viewSection);
                                                c.SetViewByConfig(viewSection, viewConfig, null, c);
                                                tr.Commit();
                                                tr.Start();
                                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                                {
                                                    tr.RollBack();
                                                    return;
                                                }

                                                // The section is isolated after the commit above.
                                                // With IsolateSelected it gets an extra commit and
                                                // cancel check, so that isolation is kept even if
                                                // the next copy is cancelled.
                                                List<BuiltInCategory> elementsOfCategoryToKeep = null;
                                                if (viewConfig.IsolateSelectedCategories)
                                                {
                                                    elementsOfCategoryToKeep = ViewSelectedElementsBuiltInCategories.GetSelectionCategoriesCached(selected);
                                                }
                                                IsolateElementLogic.DoIsolationLogic(viewSection, viewConfig, lFramingHost.Select(x => x.DirectFrameHost), elementsOfCategoryToKeep);
                                                if (viewConfig.IsolateSelected)
                                                {
                                                    tr.Commit();
                                                    tr.Start();
                                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                                    {
                                                        tr.RollBack();
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            throw;
                        }

                        // Cancel is checked again between config items, so a cancel raised during
                        // an item's last step stops the remaining items.
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
