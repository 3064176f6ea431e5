/*
 * Chooses between the default file name and a custom, parameter-based name.
 */
namespace GarveDex.CncUtils.ExportDestination.Model;

public enum CncExportFileNameType
{
    Default = 0,
    Custom = 1,
}
