/*
 * Enumerates two plate-split choices, All and OneWithNumber, with no behaviour attached.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    public enum SplitPlateTypes
    {
        All,
        OneWithNumber,
    }
}
