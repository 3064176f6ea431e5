/*
 * Brings the detail views of each assembly in a list into line with the assembly view
 * configuration. For every assembly it first drops views whose persisted view info has no matching
 * config item, clears dimensions, tags and schedules, and re-applies view settings. It then
 * rotates, resizes and moves each remaining view's crop box to the box computed from the
 * assembly's frame, creates configured section views that are still missing, and finally hands all
 * views to the dimensioning callback. The fields _mainElementOfAssembly and fv are set at the
 * start of each loop pass and read by every helper, so the helpers only give correct results
 * inside that pass. Progress is shown, checked for user cancellation between stages, and hidden
 * only if this method showed it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.ProgressBar;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Built from the workshop manager and a dimension callback; the callback may be null, in which
    /// case views are updated but never dimensioned or tagged.
    /// </summary>
    public class DetailViewMakeshiftAssemblyUpdaterSA : DetailViewMakeshiftAssemblyControllerBase
    {
        GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.DefaultWorkShopmanager conf;
        GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyViewConfig assemblyConfig;
        Document doc;
        /// <summary>
        /// Frame of the assembly currently being processed, built from its transform in
        /// UpdateVirtualAssemblies; it is null until the first pass.
        /// </summary>
        FrameVectorBase fv;
        /// <summary>
        /// Main element of the assembly currently being processed; section box sizes, view name
        /// prefixes and view names are all derived from it.
        /// </summary>
        Element _mainElementOfAssembly;

        /// <summary>
        /// Receives the workshop manager, the elements to dimension and tag, the main element, the
        /// views, the assembly and two flags that DimensionAndTagViews always passes as true.
        /// </summary>
        private Action<GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> _createDimensionsCallBack;

        public DetailViewMakeshiftAssemblyUpdaterSA(DefaultWorkShopmanager config, UIDocument uiDoc, Action<GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> createDimensionsCallBack)
            : base(uiDoc)
        {
            conf = config;
            this.assemblyConfig = this.conf.AssemblyViewsConfig;
            doc = uiDoc.Document;

            this._createDimensionsCallBack = createDimensionsCallBack;
        }


        public Result UpdateVirtualAssemblies(List<AssemblyInstance> assemblies)
        {
            // True when a caller already shows the progress window; in that case this method
            // neither opens the window nor hides it in finally, so nested calls share one window.
            bool terminateNotOthersWasTrminated = Progress.IsShown;
            try
            {

                if (terminateNotOthersWasTrminated == false)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpatingViews", ""), true, false);
                    Progress.ShowCancelButton();

                }


                    // Views in the base class's grouped makeshift views whose host no longer
                    // exists are purged once, before any assembly is processed.
                    DetailViewMakeshiftAssemblyPurger viewPurager = new DetailViewMakeshiftAssemblyPurger(UiDoc.Document);
                    viewPurager.PurgeViewsWithNoHost(this.GroupedMakeshiftViews, true, true);

                foreach (AssemblyInstance a in assemblies)
                {
                    // Must be set before the helpers below run, because they all read this field
                    // instead of taking the main element as an argument.
                    this._mainElementOfAssembly = AssemblyUtils.GetMainElementOfAssembly(a);
                    // Cancellation is checked between the expensive stages; returning here still
                    // runs finally, and assemblies already processed keep their changes.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                   Progress.SetTitle(FramingLocalizationUtils.GetString("messageUpatingViews", "") + ". " + FramingLocalizationUtils.GetString("globalCaptionAssemblyName", "") + " - " + a.Name);

                    conf.AssemblyViewsConfig.SetAllViewTemplates(doc);
                    // The frame built from the assembly transform is the basis for every section
                    // box and rotation in this pass; FlipFrontView from the config is passed
                    // along.
                    fv = FrameVectorBase.FromTransform(a.GetTransform(), conf.AssemblyViewsConfig.FlipFrontView);

                    List<View> allViews = GetAllViewsOfHost(a, false);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    // Stale views are deleted first so the later stages never touch them; the list
                    // is passed by ref and shrinks as views are deleted.
                    DeleteViewsWithZaltezaInfoWhichHasNoConfigInXml(ref allViews, assemblyConfig);
                    
                    UpdateAssembly.DeleteDimensionsAndTags<View>(allViews, doc, assemblyConfig);
                    UpdateAssembly.DeleteSchedules<View>(allViews);
                    // SetViewByConfig is handed over as the callback that configures and renames
                    // each view that is kept.
                    UpdateAssembly.ApplyViewSettingsAndDeleteNotNeeded(a, ref allViews, assemblyConfig, SetViewByConfig);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    // Existing views are fixed before missing ones are created, so the new views,
                    // which already get their final box, are not reworked here. The assembly
                    // itself is passed as the main element argument.
                    UpdateViewSectionBoxSizePositionAndRotation(allViews, conf, assemblyConfig, a);
                    CreateMissingViews(ref allViews,assemblyConfig, a);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    // Dimensioning runs last so it sees the final crop boxes and the newly created
                    // views.
                    DimensionAndTagViews(a, allViews);
                }
                // Any exception ends in Failed; only a user cancel returns Cancelled.
                return Result.Succeeded;


            }
            catch { return Result.Failed; }
            finally
            {
                // Hides the window only when this call opened it, including after a cancel or a
                // failure.
                if (Progress.IsShown && terminateNotOthersWasTrminated == false)
                {
                    Progress.Hide(true);
                }
            }
            return Result.Succeeded;

        }//end Update



        /// <summary>
        /// Does nothing when no callback was given. The elements to dimension come from the out
        /// parameter of GetMainElementOfAssembly, so they are read fresh for each assembly.
        /// </summary>
        private void DimensionAndTagViews(AssemblyInstance assembly, List<View> allViewsOfHost)
        {
            if (this._createDimensionsCallBack != null)
            {
                List<Element> elementsForDimensionAndTag;
                Element mainElementOfAssembly = AssemblyUtils.GetMainElementOfAssembly(assembly, out elementsForDimensionAndTag);
                this._createDimensionsCallBack.Invoke(this.conf,elementsForDimensionAndTag, mainElementOfAssembly, allViewsOfHost, assembly,true,true);
            }

        }

        /// <summary>
        /// For each view, the viewer element behind its crop box is rotated, then resized, then
        /// moved. A failure on one view is swallowed and the loop continues with the next view.
        /// </summary>
        private void UpdateViewSectionBoxSizePositionAndRotation(List<View> allViewsOfHost, DefaultWorkShopmanager conf, AssemblyViewConfig assemblyConfig, Element mainElementOfAssembly)
        {
            foreach (View v in allViewsOfHost)
            {
                try
                {
                    Element cropBoxElement = ViewUtils.GetViewer(v);
                    // The config item that matches this view drives both the needed view
                    // directions and the needed box.
                    AssemblyViewConfigItem viewParameters = conf.AssemblyViewsConfig.GetViewParameters(v);
               

                    //Update Size
                    BoundingBoxXYZ neededSectionBox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewParameters, this._mainElementOfAssembly, fv, true);

                    ////--------------------------------------------------
                    UpdateRotation(mainElementOfAssembly,assemblyConfig, viewParameters, cropBoxElement, v); //Update Rotation
                    // Order matters: rotation runs first, about the current crop box centre, so
                    // the size set next is applied in the new local axes. The move comes last and
                    // aligns the centres in model coordinates.
                    UpdateSize(v, neededSectionBox);
                    UpdatePossition(assemblyConfig, viewParameters, mainElementOfAssembly, v, cropBoxElement);
                    //-----------------------------------------
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Computes the needed box again, with false as the last argument instead of true, and
        /// moves the viewer element by the difference between the needed centre and the current
        /// centre in model coordinates.
        /// </summary>
        private void UpdatePossition(AssemblyViewConfig assemblyConfig, AssemblyViewConfigItem viewParameters, Element mainElementOfAssembly, View v, Element cropBoxElement)
        {
            BoundingBoxXYZ neededSectionBox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewParameters, this._mainElementOfAssembly, fv, false);

            // Centre in model coordinates: with an identity transform, Min (0,0,0) and Max (4,2,0)
            // give (2,1,0); if the old centre is (1,1,0), the viewer moves by (1,0,0).
            XYZ neededCropBoxCenter = (neededSectionBox.Transform.OfPoint(neededSectionBox.Min) + neededSectionBox.Transform.OfPoint(neededSectionBox.Max)) / 2;
            XYZ oldCropBoxCenter = (v.CropBox.Transform.OfPoint(v.CropBox.Min) + v.CropBox.Transform.OfPoint(v.CropBox.Max)) / 2;
            XYZ moveVectorOfCropBox = neededCropBoxCenter - oldCropBoxCenter;

            ElementTransformUtils.MoveElement(cropBoxElement.Document, cropBoxElement.Id, moveVectorOfCropBox);
        }

        /// <summary>
        /// Writes only Min and Max onto a clone of the current crop box, so the box keeps its
        /// current transform. When both corners already match by PointUtils' comparison, CropBox is
        /// not set at all.
        /// </summary>
        private static void UpdateSize(View v, BoundingBoxXYZ neededSectionBox)
        {
            BoundingBoxXYZ oldCropBox = BoundingBoxUtils.Clone(v.CropBox);

            if (!PointUtils.IsTwoPointsEqual(oldCropBox.Min, neededSectionBox.Min) || !PointUtils.IsTwoPointsEqual(oldCropBox.Max, neededSectionBox.Max))
            {
                oldCropBox.Min = neededSectionBox.Min;
                oldCropBox.Max = neededSectionBox.Max;
                v.CropBox = oldCropBox;
            }
        }

        /// <summary>
        /// Picks the frame transform, using the flipped front view version when the config reverses
        /// front and back views for the passed element. It then asks the calculator for the
        /// directions this view needs and rotates the viewer element from the crop box's current
        /// axes to those, about the crop box centre.
        /// </summary>
        private void UpdateRotation(Element mainElementOfAssembly, AssemblyViewConfig assemblyConfig, AssemblyViewConfigItem viewParameters, Element cropBoxElement, View v)
        {
            Transform frameVectorBaseTransform = fv.ToTransform();

            if (assemblyConfig.GetReverseFrontBackViews(mainElementOfAssembly) == true)
            {
                frameVectorBaseTransform = fv.ToFlipedFrontViewTransform();
            }

            DetailViewSectionBoxCalculator.GetFloorRoofVectorsAsWall(frameVectorBaseTransform);
   
            var   neededSectionBox = DetailViewSectionBoxCalculator.GetNeededViewDirections(frameVectorBaseTransform, viewParameters);
            TransformUtils.RotateToXYZPlane(
                       cropBoxElement,
                       v.CropBox.Transform.BasisX,
                       v.CropBox.Transform.BasisY,
                       v.CropBox.Transform.BasisZ,
                       neededSectionBox.BasisX,
                       neededSectionBox.BasisY,
                       neededSectionBox.BasisZ,
                       PointUtils.GetMiddlePoint(v.CropBox.Transform.OfPoint(v.CropBox.Min), v.CropBox.Transform.OfPoint(v.CropBox.Max)));
        }

        /// <summary>
        /// Adds a detail section for each config item that passes IsCreateViewOrCreateFreeView for
        /// free section views, has no equal view yet in allViews and is a section type. Each new
        /// view is added to allViews, so a later item equal to it finds it and is skipped, and its
        /// link to the assembly is persisted. A failing item is swallowed and the remaining items
        /// are still tried.
        /// </summary>
        private void CreateMissingViews(ref List<View> allViews, AssemblyViewConfig assemblyConfig, Element assembly)
        {
            try
            {
                if (assemblyConfig != null)
                {
                    AssemblyData assemblyData = new AssemblyData(assembly as AssemblyInstance);

                    foreach (AssemblyViewConfigItem item in assemblyConfig.AssemblyViewConfigItems)
                    {
                        try
                        {
                            string viewNamePrefix = DetailViewMakeshiftAssemblyCreator.GetViewNamePrefix(this._mainElementOfAssembly);
                            if (item != null && item.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView))
                            {
                                if (UniqueComparer.GetEqualView(allViews, item) == null)
                                {
                                    if (AssemblyViewTypeUtiltes.IsSectionView(item.AssemblieViewType))
                                    {
                                        BoundingBoxXYZ boundingBox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, item, this._mainElementOfAssembly, fv, false);
                                        ElementId view = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(doc);

                                        // The view type id comes from the document, and the
                                        // section box comes from the same calculator with false as
                                        // the last argument, so the view starts at its final size
                                        // and place.
                                        ViewSection detailView = ViewSection.CreateDetail(doc, view, boundingBox);
                                        if (detailView != null)
                                        {
                                            // isUpdate is passed as true even for a newly created
                                            // view.
                                            SetViewByConfig(item, detailView, assemblyConfig, assemblyData, true);
                                            allViews.Add(detailView);
                                            PersistLinkBetweenViewAndElement(assembly, detailView);
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Applies the item's settings, then sets the name built from the name settings, the main
        /// element, the base class's persistence element and the item's view name. If applying the
        /// settings throws, the rename is skipped and the error is swallowed.
        /// </summary>
        private void SetViewByConfig(AssemblyViewConfigItem c, View view, AssemblyViewConfig assemblyConfig, AssemblyData assemblyData, bool isUpdate)
        {
            try
            {
                c.SetViewByConfig(view, assemblyConfig, assemblyData, isUpdate);
                c.SetViewName(view, DetailViewMakeshiftAssemblyUtils.GetDetailViewName(assemblyConfig.DetailViewNameSettings, this._mainElementOfAssembly, ElementForPersistance, c.ViewName));


            }
            catch { }



        }


        /// <summary>
        /// This function will remove any view witch contains view info which has no config in XML file
        /// </summary>
        //IMPORTANT 
        //This wil remove user created views with view info.
        public static void DeleteViewsWithZaltezaInfoWhichHasNoConfigInXml(ref List<View> allViews, AssemblyViewConfig assemblyConfig)
        {
            // Walks backward so RemoveAt never shifts an index still to be visited: with [A, B,
            // C], deleting B at index 1 leaves A at index 0 for the next step. Views without
            // persisted info are always kept, and a null list or config leaves everything
            // untouched.
            try
            {
                if (allViews != null && assemblyConfig != null)
                {
                    for (int i = allViews.Count - 1; i >= 0; i--)
                    {
                        View view = allViews[i];
                        if (view != null && AssemblyViewInfo.GetPersisted(view) != null)
                        {
                            if (assemblyConfig.GetViewParameters(view) == null)
                            {
                                DocumentUtils.DeleteElement(view);
                                allViews.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
