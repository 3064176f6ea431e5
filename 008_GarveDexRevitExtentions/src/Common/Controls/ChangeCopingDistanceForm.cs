using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks which coping distance changes to which, for all copings or those equal to the first,
    /// in the whole project or in the selected elements.
    /// </summary>
    public class ChangeCopingDistanceForm : ParametersForm
    {
        public ChangeCopingDistanceForm(Document doc, Dictionary<string, object> parameters, Dictionary<string, object> config)
            : base(parameters, "CopingDistanceFrom", "CopingDistanceTo", "CopingDistanceAll", "CopingInAllProject", "CopingInSelectedElements")
        {
        }
    }
}
