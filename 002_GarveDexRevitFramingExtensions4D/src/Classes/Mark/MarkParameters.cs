using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// What the framing writes on a framing member to tell what it is: the member, its description, type and mark.
    /// </summary>
    public class MarkParameters
    {
        public string FramingMember { get; set; } = "";

        public string FramingMemberDescription { get; set; } = "";

        public string FramingMemberType { get; set; } = "";

        public string FramingMemberMark { get; set; } = "";

        /// <summary>
        /// Writes the mark parameters on the element; the wood grade is written by the marks that hold one.
        /// </summary>
        public void Apply(Element element, bool applyFmWoodGrade = false)
        {
            FramingParameterUtils.SetParameterValue(element, "Framing Member", FramingMember);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Description", FramingMemberDescription);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Type", FramingMemberType);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Mark", FramingMemberMark);
        }
    }
}
