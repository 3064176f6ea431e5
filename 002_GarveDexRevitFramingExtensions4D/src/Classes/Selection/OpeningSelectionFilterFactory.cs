using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>The pick filters of openings of a kind: doors, windows, or any insert of a host.</summary>
    public static class OpeningSelectionFilterFactory
    {
        /// <summary>
        /// Inserts of a host of the opening type's category (doors, windows; any other type: every insert), of a
        /// framed host only where checkForFrame; frame elements of an opening's framing too where allowStudInOpening.
        /// </summary>
        public static ISelectionFilter GetSelectionFilter(WallOpeningType openingType, bool checkForFrame, bool allowStudInOpening)
        {
            var studInOpening = new StudInOpeningSelectionFilter();
            var category = openingType == WallOpeningType.Door ? BuiltInCategory.OST_Doors
                : openingType == WallOpeningType.Window ? BuiltInCategory.OST_Windows : BuiltInCategory.INVALID;
            return new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[0], true,
                e => allowStudInOpening && studInOpening.AllowElement(e) || e is FamilyInstance { Host: HostObject host } &&
                     (category == BuiltInCategory.INVALID || e.Category?.BuiltInCategory == category) &&
                     (!checkForFrame || TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(host)).Layers.Any()));
        }
    }
}
