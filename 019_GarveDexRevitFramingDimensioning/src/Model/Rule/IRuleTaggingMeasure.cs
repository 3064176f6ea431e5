/*
 * Tagging rule contract: a long category, a display name, a group id and a point-based flag, three
 * queries about the kind of rule, a details count, and a BuiltInCategory used for parameter
 * filtering.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public interface IRuleTaggingMeasure
    {
        long Category { get; set; }
        
        string DisplayName { get; set; }

        int GroupId { get; set; }

        bool IsPointBased { get; set; }

        bool IsPointFaceBasedRule();

        bool IsFaceOrHostPointBasedDetails();

        bool IsMultiCategoryFiltersAvailable();

        int DetailsCount { get; }

        BuiltInCategory FilterParameterCategory { get; set; }
    }
}
