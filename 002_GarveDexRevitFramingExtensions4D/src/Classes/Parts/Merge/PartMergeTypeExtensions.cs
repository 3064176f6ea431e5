/*
 * Predicates on a merge type: every value except None enables merging, so Invalid counts as
 * enabled, and only Invalid requires migration.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public static class PartMergeTypeExtensions
    {
        public static bool IsMergeEnabled(this PartMergeType mergeType)
        {
            return mergeType != PartMergeType.None;
        }

        public static bool IsMigrationRequired(this PartMergeType mergeType)
        {
            return mergeType == PartMergeType.Invalid;
        }
    }
}
