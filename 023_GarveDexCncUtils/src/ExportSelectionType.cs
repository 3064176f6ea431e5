/*
 * Chooses whether to export the current selection or all elements.
 */
namespace GarveDex.CncUtils;

public enum ExportSelectionType
{
    FromSelection = 0,
    All = 1,
}
