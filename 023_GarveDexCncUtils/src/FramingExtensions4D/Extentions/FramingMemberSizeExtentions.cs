using Autodesk.Revit.DB;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Extentions
{
    /// <summary>
    /// The section sizes of a framing member, of the instance or its type: depth (h), flange width (bf) and
    /// thickness (tf).
    /// </summary>
    public static class FramingMemberSizeExtentions
    {
        public static double GetH(this FamilyInstance member) => member.GetBeamH();

        public static double GetBeamBf(this FamilyInstance member) => member.GetBeamB();

        public static double GetTF(this FamilyInstance member) => member.GetParameterValueInstaceOrTypeDoubleNotNulable("tf");
    }
}
