/*
 * Each member's name is part of its caption key in OffsetFromTypeUtils.GetCaption.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum OffsetFromType
    {
        FromLeft,
        FromRight,
        FromFrameLeft,
        FromFrameRight,
        FromExternalFlange,
        FromInternalFlange,
    }
}
