/*
 * Brings the makeshift detail section views of each framed host into line with the assembly view
 * configuration. For each host, UpdateVirtualAssemblies clears schedules, dimensions and tags,
 * then deletes or reconfigures existing views and creates the configured views that are missing.
 * It then fits every crop box by rotation, size and position, and applies visibility, dimensions,
 * tags and grid annotations. The static sizing, rotation and positioning helpers are also used for
 * smart views. A view that fails to be created is recorded in a field, and that record turns an
 * otherwise completed run into Result.Failed.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GarveDex.ElementUtils;
    using GarveDex.Geometry;
    using GarveDex.Geometry.Extensions;
    using GarveDex.ProgressBar;
    using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
    using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Services;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
    using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
    using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    public class DetailViewMakeshiftAssemblyUpdater : DetailViewMakeshiftAssemblyControllerBase
    {
        readonly DefaultWorkShopmanager _configuration;
        readonly ISmartTags _taggingManager;
        readonly Transaction _tr;
        readonly UIApplication _uiApp;
        /// <summary>
        /// Passed on to dimensioning and tagging, together with the transaction and the
        /// UIApplication.
        /// </summary>
        readonly bool _calledFromUpdate;
        readonly ISmartDimensionsAvailableParameterFilters _documentParametersProvider;

        /// <summary>
        /// True only when the UIApplication constructor is used; then crop boxes are aligned
        /// through the template-assembly path instead of
        /// UpdateViewSectionBoxSizePositionAndRotationInner.
        /// </summary>
        readonly bool _tryToAlignFreeViewsByTemplate;
        readonly AssemblyPartialUpdateSettings _frameAssemblyUpdateSettings;
        /// <summary>
        /// Set by CreateMissingViews when a configured view throws during creation; reset at the
        /// start of each UpdateVirtualAssemblies call and read only at its end.
        /// </summary>
        bool _viewCreationFailed;

        /// <summary>
        /// Leaves the tagging manager, transaction, UIApplication and partial-update settings null
        /// and template alignment off, so this instance sizes views through the inner per-view
        /// path.
        /// </summary>
        public DetailViewMakeshiftAssemblyUpdater(UIDocument uiDoc, DefaultWorkShopmanager configuration, ISmartDimensionsAvailableParameterFilters documentParametersProvider) : base(uiDoc)
        {
            _documentParametersProvider = documentParametersProvider;
            _configuration = configuration;
        }

        public DetailViewMakeshiftAssemblyUpdater(UIApplication uiApp, DefaultWorkShopmanager configuration, ISmartTags taggingManager, Transaction tr, ISmartDimensionsAvailableParameterFilters documentParametersProvider, bool calledFromUpdate = false, AssemblyPartialUpdateSettings frameAssemblyUpdateSettings = null) : base(uiApp.ActiveUIDocument)
        {
            _configuration = configuration;
            _taggingManager = taggingManager;
            _tr = tr;
            _uiApp = uiApp;
            _calledFromUpdate = calledFromUpdate;
            _documentParametersProvider = documentParametersProvider;
            _tryToAlignFreeViewsByTemplate = true;
            _frameAssemblyUpdateSettings = frameAssemblyUpdateSettings;
        }

        public Result UpdateVirtualAssemblies(List<WallAndFrames> frameHosts)
        {
            // If a caller already shows progress, this run only writes comments into it and leaves
            // it open; otherwise it owns the dialog, sets status and title per host, and hides it
            // in the finally block.
            var wasProgressShown = Progress.IsShown;
            _viewCreationFailed = false;
            try
            {
                if (!wasProgressShown)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpatingViews"), true);
                    Progress.ShowCancelButton();
                }
                var i = 0;
                // Views whose host no longer exists are purged once, before any host is processed.
                new DetailViewMakeshiftAssemblyPurger(UiDoc.Document).PurgeViewsWithNoHost(GroupedMakeshiftViews, true);
                var conf = _configuration.AssemblyViewsConfig;

                foreach (var wallAndFrames in frameHosts)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    if (!wasProgressShown)
                    {
                        // The counter is pre-incremented, so the third of five hosts reports 3 and
                        // 5.
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleSectionViews"), ++i, frameHosts.Count));
                        Progress.SetTitle(FramingLocalizationUtils.GetString("messageUpatingViews") + ". " + string.Format(FramingLocalizationUtils.GetString("globalMessagElementMark"), wallAndFrames.FrameHost.DirectFrameHost.GetMark()));
                    }
                    else
                    {
                        Progress.SetComment(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleSectionViews"), ++i, frameHosts.Count));
                    }
                    var fh = wallAndFrames.FrameHost;
                    var allViewsOfHost = GetAllViewsOfHost(fh.DirectFrameHost);
                    var fltFrames = UpdateAssembly.GetLayerTypeToFramesBinding(wallAndFrames);
                    // Cancellation is checked between the costly stages and returns Cancelled,
                    // leaving the current host's views partly updated.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    // Existing annotations are removed first, so views kept by the next call are
                    // dimensioned and tagged again from scratch.
                    UpdateAssembly.DeleteSchedules(allViewsOfHost);
                    UpdateAssembly.DeleteDimensionsAndTags(allViewsOfHost, UiDoc.Document);
                    // Views the configuration no longer needs are removed from the list passed by
                    // reference; the remaining views are reconfigured through SetViewByConfig,
                    // with the parent host used for naming.
                    UpdateAssembly.DeleteNotNeededViewsUpdateExistingByConfig(ref allViewsOfHost, conf, fltFrames, UiDoc.Document, WorkshopViewType.FreeSectionView, null, DetailViewMakeshiftAssemblyCreator.GetViewNamePrefix(fh.DirectFrameHost),
                        (item, view, viewConfig, isUpdate) =>
                        {
                            SetViewByConfig(item, view, viewConfig, isUpdate, fh.ParentHost);
                        });
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    // Creation runs after deletion, so UniqueComparer checks each configuration
                    // item only against views that survived.
                    CreateMissingViews(ref allViewsOfHost, conf, fh, fltFrames);

                    // Sizing runs before Rotate, whose remap starts from the crop box fitted here.
                    UpdateViewSectionBoxSizePositionAndRotation(allViewsOfHost, _configuration, conf, fh);
                    Rotate(allViewsOfHost, conf);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    if (allViewsOfHost.Any())
                    {
                        UpdateAssembly.ApplyVisibilityForViews(new AssemblyAndFramesInAssembly(null, wallAndFrames), conf, UiDoc.Document, allViewsOfHost);
                        // Regenerating after the visibility changes lets dimensioning and tagging
                        // read the updated view state.
                        DocumentRefreshUtils.RegenerateDocument(UiDoc.Document);
                        DetailViewMakeshiftAssemblyCreator.DimensionAndTagViews(wallAndFrames, fh, _configuration, _documentParametersProvider, allViewsOfHost, fltFrames, _taggingManager, _uiApp, _tr, _calledFromUpdate, _frameAssemblyUpdateSettings);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                        new GridAnnotationPlacer().PlaceGridAnnotations(fh, allViewsOfHost, conf);
                    }
                }
            }
            catch
            {
                // An exception from any host ends the whole run as Failed; hosts already processed
                // keep their changes.
                return Result.Failed;
            }
            finally
            {
                if (Progress.IsShown && !wasProgressShown)
                {
                    Progress.Hide();
                }
            }
            // Reaching this point means there was no cancellation or exception, but a view that
            // failed to be created still marks the run Failed.
            return _viewCreationFailed ? Result.Failed : Result.Succeeded;
        }

        /// <summary>
        /// Applies the per-view rotation from AssemblyViewRotater to the crop box extents; any view
        /// that throws is skipped.
        /// </summary>
        void Rotate(List<View> allViewsOfHost, AssemblyViewConfig conf)
        {
            foreach (var view in allViewsOfHost)
            {
                try
                {
                    var viewParameters = conf.GetViewParameters(view);
                    var originalCropBox = view.CropBox.Clone();
                    var vrc = new AssemblyViewRotater(viewParameters.AssemblieViewType, viewParameters);

                    var t = vrc.RotateViewSection(view, conf, new AssemblyData(), false);

                    // The remap runs only when the returned object is not the Transform.Identity
                    // instance itself, since ReferenceEquals compares references, not values.
                    if (!ReferenceEquals(t, Transform.Identity))
                    {
                        // Each corner goes from crop-local to model space, through the rotation,
                        // and back to crop-local. Example: with an identity crop transform and a
                        // 90 degree turn about Z that maps (x,y) to (-y,x), Min (-1,-1,0) becomes
                        // (1,-1,0) and Max (1,1,2) becomes (-1,1,2), so the X of Min exceeds the X
                        // of Max.
                        var newMin = originalCropBox.Transform.Inverse.OfPoint(t.OfPoint(originalCropBox.Transform.OfPoint(originalCropBox.Min)));
                        var newMax = originalCropBox.Transform.Inverse.OfPoint(t.OfPoint(originalCropBox.Transform.OfPoint(originalCropBox.Max)));

                        // That is why both corners pass through FixBBoxMinMax by reference before
                        // they are stored in the cloned box, which keeps its transform.
                        BoundingBoxUtils.FixBBoxMinMax(ref newMin, ref newMax);

                        originalCropBox.Min = newMin;
                        originalCropBox.Max = newMax;
                        view.CropBox = originalCropBox;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Aligns each crop box either through the template-assembly path or through the inner
        /// per-view path. It then applies ChangeCropBoxMinMax to every view, using the view id from
        /// the view's selected crop settings; that id is null when the view has no parameters or
        /// crop settings.
        /// </summary>
        void UpdateViewSectionBoxSizePositionAndRotation(List<View> allViewsOfHost, DefaultWorkShopmanager conf, AssemblyViewConfig assemblyConfig, FramingHost framingHost)
        {
            if (_tryToAlignFreeViewsByTemplate)
            {
                new AlignFreeDetailsViewsByTemplateAssembly(this).UpdateViewSectionBoxSizePositionAndRotation(allViewsOfHost, _configuration, assemblyConfig, framingHost);
            }
            else
            {
                UpdateViewSectionBoxSizePositionAndRotationInner(allViewsOfHost, conf, assemblyConfig, framingHost);
            }

            foreach (var v in allViewsOfHost)
            {
                FrameAssemblyUtilities.ChangeCropBoxMinMax(conf.AssemblyViewsConfig.GetViewParameters(v)?.SelectedCropSettingsView?.ViewId, v);
            }
        }

        /// <summary>
        /// For each view, rotates, resizes and then moves the viewer element; a view that throws is
        /// skipped and the rest continue.
        /// </summary>
        public void UpdateViewSectionBoxSizePositionAndRotationInner(List<View> allViewsOfHost, DefaultWorkShopmanager conf, AssemblyViewConfig assemblyConfig, FramingHost framingHost)
        {
            foreach (var v in allViewsOfHost)
            {
                try
                {
                    var cropBoxElement = v.GetViewer();
                    var viewParameters = conf.AssemblyViewsConfig.GetViewParameters(v);

                    // The box computed with true sets the size; UpdatePosition computes its own
                    // box with false to find the centre.
                    var neededSectionBox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewParameters, framingHost, true);

                    UpdateRotation(framingHost, assemblyConfig, viewParameters, cropBoxElement, v);
                    UpdateSize(v, neededSectionBox);
                    // Position comes last because it compares the model-space centre of the
                    // current crop box, which the rotation and resize before it change.
                    UpdatePosition(assemblyConfig, viewParameters, framingHost, v, cropBoxElement);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Smart-view counterpart of the inner path; for 3D views it sets the section box instead
        /// of rotating and resizing the crop box.
        /// </summary>
        public static void UpdateSmartViewSectionBoxSizePositionAndRotation(List<View> allViewsOfHost, SmartViewsWorkShopmanager conf, SmartViewConfig assemblyConfig, FramingHost framingHost)
        {
            foreach (var v in allViewsOfHost)
            {
                try
                {
                    var cropBoxElement = v.GetViewer();
                    var viewParameters = conf.SmartViewsConfig.GetViewConfigItem(v);
                    ElementInDetailViewGabarits gabarits;

                    // For curved-wall free sections, the host's frame vectors are replaced by the
                    // view's own axes, which changes the shared FramingHost object for later
                    // callers.
                    if (viewParameters != null && viewParameters.AssemblieViewType == RevitAssemblyViewType.CurvedWallFreeSectionView)
                    {
                        var tr = v.GetTransform();
                        framingHost.Fv = FrameVectors.Create(tr.BasisZ, tr.BasisX, tr.BasisY);
                    }

                    var neededSectionBox = DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(assemblyConfig, viewParameters, new List<FramingHost> { framingHost }, out gabarits, true);
                    // For a Model3DView the cast to View3D must hold; the crop box is hidden and
                    // turned off, so only the section box limits the view.
                    if (viewParameters?.AssemblieViewType == RevitAssemblyViewType.Model3DView)
                    {
                        ((View3D)v).SetSectionBox(neededSectionBox);
                        ((View3D)v).IsSectionBoxActive = true;
                        v.CropBoxVisible = false;
                        v.CropBoxActive = false;
                    }
                    else
                    {
                        // Sets the shared GLOBAL_STATE host type for floors and footprint roofs
                        // before UpdateRotation, which consults GLOBAL_STATE.IsFloorRoof; other
                        // hosts leave the value as it was.
                        if (framingHost.DirectFrameHost is Autodesk.Revit.DB.Floor)
                        {
                            GLOBAL_STATE.FRAME_HOST_TYPE = DataClasses.FrameHostType.FloorFrame;
                        }
                        if (framingHost.DirectFrameHost is Autodesk.Revit.DB.FootPrintRoof)
                        {
                            GLOBAL_STATE.FRAME_HOST_TYPE = DataClasses.FrameHostType.RoofFrame;
                        }

                        UpdateRotation(framingHost, assemblyConfig, viewParameters, cropBoxElement, v);
                        UpdateSize(v, neededSectionBox);
                    }
                    // Centring uses a second box computed with false, as in UpdatePosition, and it
                    // runs for 3D views too.
                    var neededSectionBox2 = DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(assemblyConfig, viewParameters, new List<FramingHost> { framingHost }, out gabarits, false);

                    var neededSectionCenter = (neededSectionBox2.Transform.OfPoint(neededSectionBox2.Min) + neededSectionBox2.Transform.OfPoint(neededSectionBox2.Max)) / 2;
                    var currentCropbOXCenter = (v.CropBox.Transform.OfPoint(v.CropBox.Min) + v.CropBox.Transform.OfPoint(v.CropBox.Max)) / 2;
                    var vectorBetweenVectors = neededSectionCenter - currentCropbOXCenter;

                    ElementTransformUtils.MoveElement(cropBoxElement.Document, cropBoxElement.Id, vectorBetweenVectors);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Moves the viewer element by the difference between the two centres. Example: a needed
        /// centre of (10,0,5) and a crop centre of (8,0,5) move it by (2,0,0).
        /// </summary>
        public static void UpdatePosition(IViewConfig assemblyConfig, IViewConfigItem viewParameters, FramingHost framingHost, View v, Element cropBoxElement)
        {
            var neededSectionBox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewParameters, framingHost, false);

            var neededSectionCenter = (neededSectionBox.Transform.OfPoint(neededSectionBox.Min) + neededSectionBox.Transform.OfPoint(neededSectionBox.Max)) / 2;
            var currentCropbOXCenter = (v.CropBox.Transform.OfPoint(v.CropBox.Min) + v.CropBox.Transform.OfPoint(v.CropBox.Max)) / 2;
            var vectorBetweenVectors = neededSectionCenter - currentCropbOXCenter;

            ElementTransformUtils.MoveElement(cropBoxElement.Document, cropBoxElement.Id, vectorBetweenVectors);
        }

        /// <summary>
        /// Writes the needed extents into a clone of the crop box, which keeps its transform. The
        /// box is assigned back only when either corner differs according to IsTwoPointsEqual, so
        /// unchanged views are not written.
        /// </summary>
        public static void UpdateSize(View v, BoundingBoxXYZ neededSectionBox)
        {
            var originalCropBox = v.CropBox.Clone();
            if (!originalCropBox.Min.IsTwoPointsEqual(neededSectionBox.Min) || !originalCropBox.Max.IsTwoPointsEqual(neededSectionBox.Max))
            {
                originalCropBox.Min = neededSectionBox.Min;
                originalCropBox.Max = neededSectionBox.Max;
                v.CropBox = originalCropBox;
            }
        }

        /// <summary>
        /// Builds the target axes from the host frame vectors, flips them for reversed front and
        /// back views, adjusts them for floor and roof hosts and turns them to the configured view
        /// direction. It then rotates the viewer element about the crop box centre, from its
        /// current axes to the target axes.
        /// </summary>
        public static void UpdateRotation(FramingHost frameHost, IViewConfig assemblyConfig, IViewConfigItem viewParameters, Element cropBoxElement, View v)
        {
            var fltFromArray = frameHost.Fv;
            var final = fltFromArray.ToTransform();
            if (assemblyConfig.GetReverseFrontBackViews(frameHost))
            {
                final = fltFromArray.ToFlipedFrontViewTransform();
            }
            if (GLOBAL_STATE.IsFloorRoof())
            {
                DetailViewSectionBoxCalculator.GetFloorRoofVectorsAsWall(final);
            }
            final = DetailViewSectionBoxCalculator.GetNeededViewDirections(final, viewParameters);

            var cropBoxCenter = PointUtils.GetMiddlePoint(v.CropBox.Transform.OfPoint(v.CropBox.Min), v.CropBox.Transform.OfPoint(v.CropBox.Max));
            TransformUtils.RotateToXYZPlane(cropBoxElement, v.CropBox.Transform.BasisX, v.CropBox.Transform.BasisY, v.CropBox.Transform.BasisZ, final.BasisX, final.BasisY, final.BasisZ, cropBoxCenter);
        }

        /// <summary>
        /// Creates one detail section for each configuration item that is enabled for free section
        /// views, has frames to show, is a section type and has no equal view in allViews. New
        /// views are configured, added to allViews and linked to the host; an item that fails sets
        /// _viewCreationFailed and the loop moves on.
        /// </summary>
        public void CreateMissingViews(ref List<View> allViews, AssemblyViewConfig assemblyConfig, FramingHost framingHost, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames)
        {
            try
            {
                if (assemblyConfig != null && framingHost != null)
                {
                    foreach (var item in assemblyConfig.AssemblyViewConfigItems)
                    {
                        try
                        {
                            var viewNamePrefix = DetailViewMakeshiftAssemblyCreator.GetViewNamePrefix(framingHost.DirectFrameHost);

                            if (item != null && item.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView) && FrameAssemblyUtilities.IsCreateView(item, fltFrames, WorkshopViewType.FreeSectionView) && UniqueComparer.GetEqualView(allViews, item) == null && AssemblyViewTypeUtiltes.IsSectionView(item.AssemblieViewType))
                            {
                                var newBbox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, item, framingHost, false);
                                // Uses the first Detail view family type found; if the document
                                // has none, the id wraps -1.
                                var viewFamilyTypeId = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(framingHost.Document);
                                var view = ViewSection.CreateDetail(framingHost.Document, viewFamilyTypeId, newBbox);
                                if (view != null)
                                {
                                    SetViewByConfig(item, view, assemblyConfig, false, framingHost.ParentHost);
                                    allViews.Add(view);
                                    PersistLinkBetweenViewAndElement(framingHost.DirectFrameHost, view);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            _viewCreationFailed = true;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Applies the item's settings and then the name built from DetailViewNameSettings and the
        /// main element. Any exception is swallowed, so the view keeps whatever was applied before
        /// it.
        /// </summary>
        public void SetViewByConfig(AssemblyViewConfigItem c, View view, AssemblyViewConfig assemblyConfig, bool isUpdate, Element mainElementOfAssembly)
        {
            try
            {
                c.SetViewByConfig(view, assemblyConfig, null, isUpdate, false, "", true);
                SetViewNameWithTryCounter(assemblyConfig.DetailViewNameSettings, mainElementOfAssembly, c, view);
            }
            catch
            {
            }
        }
    }
}
