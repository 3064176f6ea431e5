/*
 * Gives the grade string written in V2 member lines.
 */
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.MaterialUtils;

namespace GarveDex.CncUtils.HowickV2
{
    public class HowickV2GradeProvider
    {
        public string GetGrade(CNCElement member)
        {
            // Reads "Material Grade" from the structural or first material of the member; a blank
            // value becomes "none".
            var grade = (member?.InstanceElement).GetStructuralOrFirstElementMaterial().GetParameterValueString("Material Grade");
            if (string.IsNullOrWhiteSpace(grade))
            {
                grade = "none";
            }

            return grade;
        }
    }
}
