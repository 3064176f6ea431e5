#region Imports
#endregion
namespace GarveDex.Revit.SortAndCope.Classes
{
    /// <summary>
    /// Angle group
    /// </summary>
    /// 
    /// <tag>AngleGroup</tag>
    /// 
    /// <class>Classes</class>
    /// 
    /// <remarks>Angle group</remarks>
    public enum AngleGroup
    {
        /// <undocumented/>
        NONE,
        /// <undocumented/>
        I,
        /// <undocumented/>
        II,
        /// <undocumented/> 
        III,
        /// <undocumented/> 
        IV,
        /// <undocumented/> 
        I_II,
        /// <undocumented/> 
        III_IV
    }
}
