using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Selects frame elements and framed hosts in the project that match the elements the user chose.
    /// </summary>
    public static class SelectInProject
    {
        /// <summary>
        /// The elements of the studs' frames that are of the studs' types.
        /// </summary>
        public static void Select(UIDocument uiDoc, List<FamilyInstance> studs)
        {
            var frames = studs.Select(s => ExtractFrameRelatedDataFromElement.GetFrameFromStud(s)).Where(f => f != null);
            SelectOfTypes(uiDoc, frames.SelectMany(f => f.GetAllFrameBeams(uiDoc.Document)), studs);
        }

        /// <summary>
        /// The frame elements of the project of the stud's type.
        /// </summary>
        public static void SelectSameElementTypeElements(UIDocument uiDoc, FamilyInstance stud)
        {
            if (stud != null)
                SelectOfTypes(uiDoc, AllProjectFrames.GetAllFrameElements(uiDoc.Document), new List<FamilyInstance> { stud });
        }

        /// <summary>
        /// The frame elements of the project of the studs' types; <paramref name="byLevel"/> keeps those whose hosts
        /// stand on a level of the studs' hosts.
        /// </summary>
        public static void Select2(UIDocument uiDoc, List<FamilyInstance> studs, bool byLevel)
        {
            var levelIds = studs.Select(HostLevelId).ToList();
            var elements = AllProjectFrames.GetAllFrameElements(uiDoc.Document).Where(e => !byLevel || levelIds.Contains(HostLevelId(e)));
            SelectOfTypes(uiDoc, elements, studs);
        }

        /// <summary>
        /// The framed hosts that stand on the level of the stud's host.
        /// </summary>
        public static void SelectFrameHostInSameLevelAsStuds(UIDocument uiDoc, FamilyInstance stud)
        {
            var levelId = HostLevelId(stud);
            var hosts = new FilteredElementCollector(uiDoc.Document).OfClass(typeof(HostObject)).Cast<HostObject>()
                .Where(h => h.LevelId == levelId && TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(h)).Layers.Any());
            SelectionUtils.SelectElementsInDocument(uiDoc, hosts);
        }

        /// <summary>
        /// The elements of the frames like the stud's frame (of the same layer of a host of the same type) whose
        /// hosts stand on the level of the stud's host.
        /// </summary>
        public static void SelectSameFramesByLevel(UIDocument uiDoc, FamilyInstance stud, WallAndFrames wallAndFrames)
        {
            var host = wallAndFrames?.FrameHost?.DirectFrameHost;
            var frame = wallAndFrames?.Frames.FirstOrDefault();
            if (host == null || frame == null)
                return;
            var elements = AllProjectFrames.GetAllFrameElements(uiDoc.Document).Where(e =>
            {
                var otherHost = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(e)?.DirectFrameHost;
                return otherHost != null && otherHost.LevelId == host.LevelId && otherHost.GetTypeId() == host.GetTypeId() &&
                       ExtractFrameRelatedDataFromElement.GetFrameFromStud(e)?.LayerInfo?.Number == frame.LayerInfo?.Number;
            });
            SelectionUtils.SelectElementsInDocument(uiDoc, elements);
        }

        /// <summary>
        /// Every element of the frames.
        /// </summary>
        public static void Select3(UIDocument uiDoc, List<WallAndFrames> wallAndFrames)
        {
            var elements = wallAndFrames.SelectMany(w => w.Frames).SelectMany(f => f.GetAllFrameBeams(uiDoc.Document));
            SelectionUtils.SelectElementsInDocument(uiDoc, elements);
        }

        private static void SelectOfTypes(UIDocument uiDoc, IEnumerable<Element> elements, List<FamilyInstance> studs)
        {
            var typeIds = studs.Select(s => s.GetTypeId()).ToList();
            SelectionUtils.SelectElementsInDocument(uiDoc, elements.Where(e => typeIds.Contains(e.GetTypeId())).Distinct());
        }

        private static ElementId HostLevelId(Element stud)
        {
            return ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud)?.DirectFrameHost?.LevelId;
        }
    }
}
