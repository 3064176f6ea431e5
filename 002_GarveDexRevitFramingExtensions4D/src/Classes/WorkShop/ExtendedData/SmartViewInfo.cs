/*
 * Keeps on a view, through ExtendedDataPersistance, the configuration item and view type a smart
 * view was made from, and whether its assembly is makeshift. The record is stored as XML under the
 * fixed key "SmartViewInfo", the same for every T, so persisting one T replaces any record written
 * with another.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// What a smart view was made from, kept on the view: its configuration item and view type.
    /// </summary>
    public class SmartViewInfo<T> where T : class, IViewConfigItem
    {
        /// <summary>
        /// XML deserialization in GetPersisted rebuilds the record through this parameterless
        /// constructor.
        /// </summary>
        public SmartViewInfo()
        {
        }

        public SmartViewInfo(T smartViewConfigItem, bool isMakeshiftAssembly)
        {
            SmartViewConfigItem = smartViewConfigItem;
            AssemblieViewType = smartViewConfigItem.AssemblieViewType;
            IsMakeshiftAssembly = isMakeshiftAssembly;
        }

        public T SmartViewConfigItem { get; set; }

        public RevitAssemblyViewType AssemblieViewType { get; set; }

        public bool IsMakeshiftAssembly { get; set; }

        public void PersistOn(View view)
        {
            ExtendedDataPersistance.Persist(view, "SmartViewInfo", this);
        }

        public static SmartViewInfo<T> GetPersisted(View view)
        {
            return ExtendedDataPersistance.GetPersisted<SmartViewInfo<T>>(view, "SmartViewInfo");
        }
    }
}
