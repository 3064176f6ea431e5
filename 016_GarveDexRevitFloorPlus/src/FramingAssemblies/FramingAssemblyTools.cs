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
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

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
    }
}
