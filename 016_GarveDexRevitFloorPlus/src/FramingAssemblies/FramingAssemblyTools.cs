using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.ElementUtils.MaterialUtils;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.GravityPoint;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.Extentions.PartAssembly;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus.FramingAssemblies
{
    /// <summary>
    /// The assembly commands that work on the framing assemblies the user picks: update, dissolve, measure and weigh them.
    /// </summary>
    public static class FramingAssemblyTools
    {
        private const string Mass = "Framing Member Mass";

        /// <summary>
        /// The picked framing assemblies (of parts or of frames only, where asked) take the frame elements and parts
        /// of their hosts that are in no assembly, and get their views, sheets and schedules made again by their
        /// configuration; a partial update renews only the dimensions and tags its settings name.
        /// </summary>
        public static Result UpdateAssemblies(UIApplication uiApp, AssemblyPartialUpdateSettings settings = null, bool? partAssemblies = null)
        {
            var uiDoc = uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;
            var assemblies = SmartAssemblySelectionManager.GetSelectedOrPrompt(uiDoc, isFramingAssembly: true)
                .Where(x => partAssemblies == null || IsPartAssembly(x) == partAssemblies).ToList();
            if (assemblies.Count == 0)
                return Result.Cancelled;
            var configurations = new FrameAssemblyConfigurationSystem(uiApp);
            var provider = SmartDimensionsAvailableParametersProvider.Create(doc);
            foreach (var assembly in assemblies)
            {
                if (!(configurations.GetAssemblyConfigFramingTools(assembly) is DefaultWorkShopmanager conf))
                    return Result.Cancelled;
                var isPart = IsPartAssembly(assembly);
                var hosts = GetHosts(assembly, isPart);
                var members = hosts.SelectMany(x => GetMembers(x, isPart)).Where(x => x.AssemblyInstanceId == ElementId.InvalidElementId).Select(x => x.Id).ToList();
                if (members.Count > 0)
                    assembly.AddMemberIds(members);
                var views = CollectorUtils.GetAllAssemblyViews(assembly);
                var renewViews = settings?.Renewed.Contains(DisplayNameKey.Views) != false;
                if (renewViews)
                {
                    doc.Delete(views.Select(x => x.Id).ToList());
                    views = FrameAssemblyUtilities.CreateAllAssemblyViewsGetDetailSectionA(doc, new List<ElementId> { assembly.Id }, conf.AssemblyViewsConfig,
                        out _, out _, out var schedules, out var takeOffs, hosts.FirstOrDefault(), !isPart && hosts.Count > 0);
                    UpdateAssembly.ApplyScheduleTemplate(assembly, schedules.Cast<View>().ToList(), conf.AssemblyViewsConfig);
                    UpdateAssembly.ApplyTakeOffTemplate(assembly, takeOffs.Cast<View>().ToList(), conf.AssemblyViewsConfig);
                    UpdateAssembly.ApplySheetTemplate(assembly, views, conf);
                }
                else
                {
                    UpdateAssembly.DeleteDimensionsAndTags(views, doc);
                }
                var elements = assembly.GetMemberIds().Select(doc.GetElement).ToList();
                ViewDimensionsUpdater.CreateViewDimensionsAndTagging(elements, elements, assembly, conf, provider, views, doc, hosts, uiApp, null, GlobalTransaction.Transaction);
                if (renewViews && !isPart)
                    new MultiAssemblyPlusFreeDetailViewsManager(uiApp, assembly, conf, provider, null, GlobalTransaction.Transaction).Update(hosts, true);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// An assembly of parts: the framing tool made it of a host's parts alone.
        /// </summary>
        public static bool IsPartAssembly(AssemblyInstance assembly)
        {
            var members = assembly.GetMemberIds().Select(assembly.Document.GetElement).ToList();
            return members.Count > 0 && members.All(x => x is Part);
        }

        private static List<WallAndFrames> GetHosts(AssemblyInstance assembly, bool isPart)
        {
            if (!isPart)
                return MultiHostAssemblyInstanceInfo.GetFromAssembly(assembly, FrameAssemblyType.Frame).FrameHostAndFrames;
            return assembly.GetMemberIds().Select(assembly.Document.GetElement).OfType<Part>()
                .SelectMany(x => x.GetSourceElementIds()).Select(x => assembly.Document.GetElement(x.HostElementId))
                .Where(x => x != null).GroupBy(x => x.Id).Select(x => WallAndFrames.Get(x.First())).ToList();
        }

        /// <summary>
        /// The elements of the host that its assembly holds: its parts, for an assembly of parts; else its frame
        /// elements and the parts of its framed layers.
        /// </summary>
        public static List<Element> GetMembers(WallAndFrames host, bool isPart)
        {
            var doc = host.FrameHost.Document;
            if (isPart)
                return PartAssemblyCreator.GetParts(host.FrameHost);
            return host.GetAllFrameBeams(doc).Cast<Element>()
                .Concat(AssemblyPartsByConfigUtilities.GetCreatePartsAndTheirHostedElementsBelongingToLayers(host.FrameHost,
                    FrameAssemblyUtilities.GetLayersToAddToAssembly(host.FrameHost), host.FrameHost.Fv?.BottomToTop)).ToList();
        }

        /// <summary>
        /// The picked framing assemblies are dissolved; their members stay.
        /// </summary>
        public static Result DisassembleAssemblies(UIDocument uiDoc)
        {
            var assemblies = SmartAssemblySelectionManager.GetSelectedOrPrompt(uiDoc, isFramingAssembly: true);
            foreach (var assembly in assemblies)
                assembly.Disassemble();
            return assemblies.Count == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// The picked framing assemblies get the size of their members' geometry along their own axes: "Calculated
        /// Length" along X, "Calculated Width" along Y, "Calculated Height" along Z.
        /// </summary>
        public static Result CalculateAssemblyDimensions(UIDocument uiDoc)
        {
            var assemblies = SmartAssemblySelectionManager.GetSelectedOrPrompt(uiDoc, isFramingAssembly: true);
            foreach (var assembly in assemblies)
            {
                var points = ElementGeometryBoundaryUtils.GetAllPointsInGeometry(assembly.GetMemberIds().Select(uiDoc.Document.GetElement));
                var transform = assembly.GetTransform();
                assembly.SetParameterValue("Calculated Length", PointUtils.GetDimensionInVector(points, transform.BasisX));
                assembly.SetParameterValue("Calculated Width", PointUtils.GetDimensionInVector(points, transform.BasisY));
                assembly.SetParameterValue("Calculated Height", PointUtils.GetDimensionInVector(points, transform.BasisZ));
            }
            return assemblies.Count == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// Each member of the picked framing assemblies whose material has a density gets its mass (volume times
        /// density); then each assembly gets its members' mass summed.
        /// </summary>
        public static Result CalculateFrameElementsMass(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var assemblies = SmartAssemblySelectionManager.GetSelectedOrPrompt(uiApp.ActiveUIDocument, isFramingAssembly: true);
            foreach (var assembly in assemblies)
            {
                foreach (var member in assembly.GetMemberIds().Select(doc.GetElement).OfType<FamilyInstance>())
                {
                    var material = member.GetStructuralOrFirstElementMaterial();
                    if ((doc.GetElement(material?.StructuralAssetId) as PropertySetElement)?.GetStructuralAsset() is { } asset)
                        member.SetParameterValue(Mass, member.GetVolume() * asset.Density);
                }
                var related = new List<Element>();
                System.Tuple<AssemblyInstance, List<System.Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> missing = null;
                GravityPointManager.CalculateAssemblyMass(assembly, null, ref related, uiApp, ref missing, new List<View>(), false, "", Mass, Mass,
                    true, true, false, null, FrameAssemblyUtilities.IsElementMassCalculationAllowed);
            }
            return assemblies.Count == 0 ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// The framing assemblies whose frames are of the same layer types as those of the picked one are selected.
        /// </summary>
        public static Result SelectAssembliesByLayer(UIDocument uiDoc)
        {
            var picked = SmartAssemblySelectionManager.GetSelectedOrPrompt(uiDoc, isFramingAssembly: true).FirstOrDefault();
            if (picked == null)
                return Result.Cancelled;
            var layers = LayerTypes(picked);
            SelectionUtils.SelectElementsInDocument(uiDoc, new FilteredElementCollector(uiDoc.Document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()
                .Where(x => x.Get() != null && LayerTypes(x).SetEquals(layers)).Cast<Element>().ToList());
            return Result.Succeeded;
        }

        /// <summary>
        /// The document's framing assemblies are listed by name, and the one picked is shown: its sheet or one of its
        /// views opened, else it is selected. None, or the list cancelled, and the command cancels.
        /// </summary>
        public static Result ShowAssemblies(UIDocument uiDoc)
        {
            var assemblies = new FilteredElementCollector(uiDoc.Document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().Where(x => x.Get() != null).ToList();
            var picked = assemblies.Count == 0 ? null : CheckWallFramingsForm.Pick(Localization.GetString(nameof(Commands.cShowAssemblies)),
                assemblies.Select(x => new FrameHostValidationResult { Element = x, Category = x.Category?.Name }));
            if (!(picked?.Element is AssemblyInstance assembly))
                return Result.Cancelled;
            OpenAssemblySheetView.ShowAssembly(uiDoc, assembly);
            return Result.Succeeded;
        }

        private static HashSet<FrameLayerType> LayerTypes(AssemblyInstance assembly)
        {
            return new HashSet<FrameLayerType>(MultiHostAssemblyInstanceInfo.GetFromAssembly(assembly, FrameAssemblyType.Frame).FrameHostAndFrames
                .SelectMany(x => UpdateAssembly.GetLayerTypeToFramesBinding(x).Keys));
        }

        /// <summary>
        /// Numbers the members of the picked framing assemblies ("FM HostMemberSortMark", from 1 in each assembly)
        /// in the order the sorting gives: from the assembly's start to its end (along its X, then up), by id, or by
        /// their host's mark and then from start to end. Sorting by assembly name numbers the structural framing of all
        /// assemblies, by their assembly's name and then from start to end, with no pick.
        /// </summary>
        public static Result SortAssemblyElements(UIDocument uiDoc, SortAndNumberingType sorting)
        {
            var doc = uiDoc.Document;
            List<List<Element>> groups;
            if (sorting == SortAndNumberingType.SortStrFramingByAssemblyName)
            {
                groups = new List<List<Element>>
                {
                    new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType()
                        .Where(x => doc.GetElement(x.AssemblyInstanceId) is AssemblyInstance).Select(x => (Element: x, Assembly: (AssemblyInstance)doc.GetElement(x.AssemblyInstanceId)))
                        .OrderBy(x => x.Assembly.AssemblyTypeName).ThenBy(x => Along(x.Element, x.Assembly.GetTransform().BasisX)).ThenBy(x => Along(x.Element, x.Assembly.GetTransform().BasisZ))
                        .Select(x => x.Element).ToList()
                };
            }
            else
            {
                var assemblies = SmartAssemblySelectionManager.GetSelectedOrPrompt(uiDoc, isFramingAssembly: true);
                if (assemblies.Count == 0)
                    return Result.Cancelled;
                groups = assemblies.Select(assembly =>
                {
                    var members = assembly.GetMemberIds().Select(doc.GetElement).Where(x => x is FamilyInstance).ToList();
                    var transform = assembly.GetTransform();
                    return sorting == SortAndNumberingType.SortStrFramingById
                        ? members.OrderBy(x => x.Id.Value).ToList()
                        : members.OrderBy(x => sorting == SortAndNumberingType.SortStrFramingByWallMark ? ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(x)?.FrameHost.DirectFrameHost.GetMark() : "")
                            .ThenBy(x => Along(x, transform.BasisX)).ThenBy(x => Along(x, transform.BasisZ)).ToList();
                }).ToList();
            }
            foreach (var group in groups)
            {
                for (var i = 0; i < group.Count; i++)
                    group[i].SetParameterValue("FM HostMemberSortMark", i + 1);
            }
            return Result.Succeeded;
        }

        private static double Along(Element element, XYZ direction)
        {
            var box = element.get_BoundingBox(null);
            var point = element.Location is LocationCurve curve ? curve.Curve.Evaluate(0.5, true) : (element.Location as LocationPoint)?.Point ?? (box.Min + box.Max) / 2;
            return point.DotProduct(direction);
        }
    }
}
