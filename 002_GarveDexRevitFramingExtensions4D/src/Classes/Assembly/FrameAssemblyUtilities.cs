using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.GravityPoint;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Views and parts of the framing tool's assemblies.
    /// </summary>
    public static partial class FrameAssemblyUtilities
    {
        /// <summary>
        /// The schedule of the assembly's frame host (wall, floor or roof, by the running tool) that the view
        /// configuration asks for.
        /// </summary>
        public static View CreateSingleSchedule(Document doc, ElementId assemblyId, AssemblyViewConfigItem config)
        {
            return AssemblyViewUtils.CreateSingleCategorySchedule(doc, assemblyId, Category.GetCategory(doc, GLOBAL_STATE.GetBuiltinCategoryOfTool()).Id);
        }

        /// <summary>
        /// Whether the item's view is made for the host: a section view shows one layer and is made only where the
        /// host has frames of that layer; other views (schedules, sheets, 3D) always.
        /// </summary>
        public static bool IsCreateView(AssemblyViewConfigItem item, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, WorkshopViewType workshopViewType)
        {
            if (fltFrames == null || !AssemblyViewTypeUtiltes.IsSectionView(item.AssemblieViewType))
            {
                return true;
            }

            return fltFrames.TryGetValue(item.LayerType, out var frames) && frames.Count > 0;
        }

        /// <summary>
        /// The view's crop box takes the size of the view chosen in its crop settings (by id); none chosen ("-1") or
        /// no such view leaves it.
        /// </summary>
        public static void ChangeCropBoxMinMax(string cropSettingsViewId, View view)
        {
            if (!long.TryParse(cropSettingsViewId, out var id) || id < 0 || view?.CropBox == null)
            {
                return;
            }

            var settingsView = view.Document.GetElement(new ElementId(id)) as View;
            if (settingsView?.CropBox == null || settingsView.Id == view.Id)
            {
                return;
            }

            var cropBox = view.CropBox;
            cropBox.Min = settingsView.CropBox.Min;
            cropBox.Max = settingsView.CropBox.Max;
            view.CropBox = cropBox;
        }

        /// <summary>
        /// Whether the element's mass counts in its assembly's: a model element.
        /// </summary>
        public static bool IsElementMassCalculationAllowed(Element element)
        {
            return element.Category?.CategoryType == CategoryType.Model && !(element is AssemblyInstance);
        }

        /// <summary>
        /// Hides the assembly's gravity points in the views whose item does not show them.
        /// </summary>
        public static void SetGravityPointVisibility(this AssemblyInstance assembly, AssemblyViewConfig config, List<View> views)
        {
            var gravityPoints = AssemblyUtils.GetMembers(assembly).FindGravityPoints();
            if (gravityPoints.Count == 0)
            {
                return;
            }

            foreach (var view in views.Where(v => config.GetViewParameters(v)?.GravityPointIsVisible == false))
            {
                view.HideElements(gravityPoints);
            }
        }

        /// <summary>
        /// Where equal assemblies are kept apart (not made the same), the element takes the value as its host sort
        /// mark, so that assemblies of equal members still differ.
        /// </summary>
        public static void SetFmHostSortMarkIfCreateSameAssemblies(this Element element, string value)
        {
            if (!GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES)
            {
                element.LookupParameter("FM HostSortMark")?.Set(value);
            }
        }

        /// <summary>
        /// The members of a host's assembly: the elements nested in no other, with the instances nested in them and
        /// hosted by them where asked, each once.
        /// </summary>
        public static List<Element> GetSubComponents<T>(List<T> elements, FramingHost frameHost, List<Element> superComponents, bool includeNested, bool includeHosted) where T : Element
        {
            var result = new List<Element>(superComponents);
            foreach (var superComponent in superComponents)
            {
                if (includeNested && superComponent is FamilyInstance instance)
                {
                    SubComponentsUtils.GetAllLowestLevelSubcomonents(instance, ref result);
                }

                if (includeHosted)
                {
                    result.AddRange(superComponent.GetHostedElements(x => (x as FamilyInstance)?.Host));
                }
            }

            return result.GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// The views of the assemblies that the configuration makes (of the layers the host has frames of, where
        /// asked), with the detail sections A, the plan details, the schedules and the material takeoffs among them.
        /// </summary>
        public static List<View> CreateAllAssemblyViewsGetDetailSectionA(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig config, out List<ViewSection> detailSectionsA,
            out List<ViewSection> perpPlanes, out List<ViewSchedule> schedules, out List<ViewSchedule> takeOffs, WallAndFrames layerFrames, bool onlyIfLayerFramesExist)
        {
            var views = new List<View>();
            detailSectionsA = new List<ViewSection>();
            perpPlanes = new List<ViewSection>();
            schedules = new List<ViewSchedule>();
            takeOffs = new List<ViewSchedule>();
            var fltFrames = onlyIfLayerFramesExist ? UpdateAssembly.GetLayerTypeToFramesBinding(layerFrames) : null;
            foreach (var assemblyId in assemblyIds)
            {
                var assemblyData = new AssemblyData(doc.GetElement(assemblyId) as AssemblyInstance);
                foreach (var item in config.AssemblyViewConfigItems.Where(x => x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView) && IsCreateView(x, fltFrames, WorkshopViewType.AssemblyView)))
                {
                    var view = AssemblyViewCreator.CreateAssemblyView(doc, assemblyId, item, config, assemblyData);
                    if (view == null)
                    {
                        continue;
                    }

                    views.Add(view);
                    if (view is ViewSection section && item.AssemblieViewType.IsDetailSectionA())
                    {
                        detailSectionsA.Add(section);
                    }
                    else if (view is ViewSection plan && item.AssemblieViewType.IsPlanDetail())
                    {
                        perpPlanes.Add(plan);
                    }
                    else if (view is ViewSchedule schedule)
                    {
                        (item.AssemblieViewType == RevitAssemblyViewType.CreateMaterialTakeoff ? takeOffs : schedules).Add(schedule);
                    }
                }
            }

            return views;
        }

        /// <summary>
        /// The layers of the host whose parts go into its assembly: the framed ones (by number).
        /// </summary>
        public static List<int> GetLayersToAddToAssembly(FramingHost frameHost)
        {
            return WallAndFrames.Get(frameHost).Frames.Select(x => x.LayerInfo?.Number ?? -1).Where(x => x >= 0).Distinct().ToList();
        }

        /// <summary>
        /// The assembly takes the host's directions: X along the host (reversed, with Y, where the front and back
        /// views are), Z up the host, at its origin.
        /// </summary>
        public static void UpdateTransform(this AssemblyInstance assembly, FramingHost frameHost, XYZ normal, XYZ bottomToTop, bool reverseFrontBackViews)
        {
            var transform = assembly.GetTransform();
            var leftToRight = bottomToTop.CrossProduct(normal).Normalize();
            transform.BasisX = reverseFrontBackViews ? leftToRight.Negate() : leftToRight;
            transform.BasisZ = bottomToTop.Normalize();
            transform.BasisY = transform.BasisZ.CrossProduct(transform.BasisX);
            assembly.SetTransform(transform);
        }

        /// <summary>
        /// The host's layers that its type's links mark as sheathing.
        /// </summary>
        public static List<GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo> GetSheetingLayers(FramingHost framingHost)
        {
            var links = Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(framingHost.ParentHost.GetHostObjectType());
            return GarveDex.CompoundStructureExtensions.Utilities.HostObjectProfileUtilities.GetAllLayers(framingHost.ParentHost)
                .Where(x => links?.FindInConfig(framingHost.Document, x)?.FramingLayerType.IsSheathing() == true).ToList();
        }
    }
}
