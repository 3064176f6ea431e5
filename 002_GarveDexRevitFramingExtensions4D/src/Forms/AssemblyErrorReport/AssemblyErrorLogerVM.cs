using System.Collections.Generic;
using WorkshopLog = GarveDex.WorkshopDrawings.Assembly.Log;

namespace GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    /// <summary>
    /// The assembly report's items: what the logger holds.
    /// </summary>
    public class AssemblyErrorLogerVM
    {
        public List<WorkshopLog.AssemblyErrorLogItem> LogItems { get; } = AssemblyErrorLoger.LogItems;
    }
}
