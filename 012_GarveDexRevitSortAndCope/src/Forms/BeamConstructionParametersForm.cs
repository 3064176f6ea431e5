using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Common.Controls;

namespace GarveDex.Revit.SortAndCope.Forms
{
    /// <summary>
    /// Asks for the start and end extensions a beam gets when its copings are removed, or to leave them.
    /// </summary>
    public class BeamConstructionParametersForm : ParametersForm
    {
        public BeamConstructionParametersForm(Document doc, ref Dictionary<string, object> parameters)
            : base(parameters, "tbStartExtension", "tbEndExtension", "checkBoxNotChange")
        {
        }
    }
}
