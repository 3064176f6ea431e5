using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// One tab of details (or holes) of a details configuration: whether they are inserted and their type, with the
    /// tabs of the same kind added after it.
    /// </summary>
    public class VerticalHolesElementInfo : CommonTypeInfoBase
    {
        public bool InsertDetails { get; set; }

        public List<VerticalHolesElementInfo> AdditionalTabs { get; set; } = new List<VerticalHolesElementInfo>();
    }
}
