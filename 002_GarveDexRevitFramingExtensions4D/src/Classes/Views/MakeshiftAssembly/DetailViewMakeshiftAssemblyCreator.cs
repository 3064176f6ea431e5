namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
    using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
    using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

    /// <summary>
    /// The naming and the dimensioning of a host's free detail views (its makeshift assembly).
    /// </summary>
    public static class DetailViewMakeshiftAssemblyCreator
    {
        /// <summary>
        /// What the names of the host's free detail views begin with: the host's mark.
        /// </summary>
        public static string GetViewNamePrefix(Element host)
        {
            return DetailViewMakeshiftAssemblyUtils.GetViewNameFromParam(host) + "_";
        }

        /// <summary>
        /// Dimensions and tags the host's free detail views as an assembly's views are, with the host's frame members.
        /// </summary>
        public static void DimensionAndTagViews(WallAndFrames wallAndFrames, FramingHost frameHost, DefaultWorkShopmanager configuration, ISmartDimensionsAvailableParameterFilters documentParametersProvider,
            List<View> views, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, ISmartTags taggingManager, UIApplication uiApp, Transaction tr, bool calledFromUpdate, AssemblyPartialUpdateSettings updateSettings)
        {
            var members = fltFrames.Values.SelectMany(x => x).SelectMany(x => x.GetAllFrameBeams(frameHost.Document)).Cast<Element>().ToList();
            ViewDimensionsUpdater.CreateViewDimensionsAndTagging(members, members, null, configuration, documentParametersProvider, views, frameHost.Document,
                new List<WallAndFrames> { wallAndFrames }, uiApp, taggingManager, tr);
        }
    }
}
