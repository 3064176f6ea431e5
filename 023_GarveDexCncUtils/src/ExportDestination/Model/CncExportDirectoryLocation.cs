/*
 * Chooses between the project's directory and a custom folder as the export destination.
 */
namespace GarveDex.CncUtils.ExportDestination.Model;

public enum CncExportDirectoryLocation
{
    ProjectDirectory = 0,
    CustomDirectory = 1,
}
