using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// Numbers the hosts of the running tool's category (walls, floors or roofs): their marks become 1, 2, ... by
    /// level and id.
    /// </summary>
    public class FrameHostSorter
    {
        private readonly Document _doc;

        public FrameHostSorter(Document doc)
        {
            _doc = doc;
        }

        public Result Process()
        {
            var hosts = new FilteredElementCollector(_doc).OfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()).WhereElementIsNotElementType()
                .OrderBy(x => (_doc.GetElement(x.LevelId) as Level)?.Elevation ?? 0).ThenBy(x => x.Id.Value).ToList();
            for (var i = 0; i < hosts.Count; i++)
            {
                hosts[i].get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.Set((i + 1).ToString());
            }

            return Result.Succeeded;
        }
    }
}
