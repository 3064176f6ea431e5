/*
 * When copying elements between projects, chooses what happens to existing elements: keep them,
 * rename them or delete them.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public enum CopyElementsBetweenProjectOptions
    {
        DoNotOverwriteExisting,
        RenameExisting,
        DeleteExisting
    }
}
