using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// Views of framing assemblies, matched by what they keep of their making: view type, layer, template and
    /// view number.
    /// </summary>
    public static class FramingAssemblyUtils
    {
        /// <summary>
        /// The first view of the list made as the given view was; null where none.
        /// </summary>
        public static T FindFramingViewEqualToView<T>(List<T> views, T view) where T : View
        {
            AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view);
            return views.Find(x => UniqueComparer.IsEqualFraming(info, AssemblyViewInfo.GetPersisted(x), view, x));
        }

        /// <summary>
        /// The first view of the list that the config item made, on the item's layer; null where none.
        /// </summary>
        public static View FindFramingViewEqualToConfig(List<View> views, IViewConfigItem configItem)
        {
            return views.Find(x => UniqueComparer.IsEqual(configItem, x) && AssemblyViewInfo.GetPersisted(x)?.LayerType == configItem.LayerType);
        }
    }
}
