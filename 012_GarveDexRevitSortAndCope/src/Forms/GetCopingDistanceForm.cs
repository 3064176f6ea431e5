using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Common.Controls;

namespace GarveDex.Revit.SortAndCope.Forms
{
    /// <summary>
    /// Asks for the coping distance ("CopingDistanceTo").
    /// </summary>
    public class GetCopingDistanceForm : ParametersForm
    {
        public GetCopingDistanceForm(Document doc, ref Dictionary<string, object> parameters)
            : base(parameters, "CopingDistanceTo")
        {
        }
    }
}
