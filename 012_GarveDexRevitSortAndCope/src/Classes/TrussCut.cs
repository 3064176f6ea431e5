#region Imports
#endregion
namespace GarveDex.Revit.SortAndCope.Classes
{
    /// <summary>
    /// Truss Cut
    /// </summary>
    /// 
    /// <tag>TrussCut</tag>
    /// 
    /// <class>Classes</class>
    /// 
    /// <remarks>Truss Cut</remarks>
    public enum TrussCut
    {
        /// <undocumented/>
        NONE,
        /// <undocumented/>
        Standard,
        /// <undocumented/>
        VerticalWebCut
    }
}
