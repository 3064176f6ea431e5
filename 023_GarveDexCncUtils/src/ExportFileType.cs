/*
 * Selects the export output format: none, column sequence or CSV.
 */
namespace GarveDex.CncUtils;

public enum ExportFileType
{
    None = 0,
    ColumnSequence = 1,
    CSV = 2,
}
