namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    using System.Collections.Generic;
    using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// The free detail views (makeshift assembly views) of a document, grouped by the element each is linked to:
    /// the host, or the element set for persistance (the assembly whose views they are) where one is.
    /// </summary>
    public abstract class DetailViewMakeshiftAssemblyControllerBase
    {
        protected DetailViewMakeshiftAssemblyControllerBase(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            GroupedMakeshiftViews = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(uiDoc.Document);
        }

        public UIDocument UiDoc { get; }

        public Dictionary<string, List<ViewSection>> GroupedMakeshiftViews { get; }

        /// <summary>
        /// The element that new views are linked to instead of their host; null links them to their host.
        /// </summary>
        protected Element ElementForPersistance { get; private set; }

        public void SetMainElementForLinkBetweenViewAndElement(Element element)
        {
            ElementForPersistance = element;
        }

        /// <summary>
        /// The views linked to the element set for persistance, else (or with byHostItself) to the host.
        /// </summary>
        public List<View> GetAllViewsOfHost(Element host, bool byHostItself = false)
        {
            return DetailViewMakeshiftAssemblyUtils.GetHostViews(GroupedMakeshiftViews, LinkElement(host, byHostItself));
        }

        /// <summary>
        /// Links the view to the element set for persistance, else to the host, and groups it there.
        /// </summary>
        protected void PersistLinkBetweenViewAndElement(Element host, View view)
        {
            var linkElement = LinkElement(host, false);
            new MakeshiftAssemblyIdentity(linkElement.UniqueId).PersistOn(view);
            if (view is ViewSection section)
            {
                if (!GroupedMakeshiftViews.TryGetValue(linkElement.UniqueId, out var views))
                {
                    GroupedMakeshiftViews[linkElement.UniqueId] = views = new List<ViewSection>();
                }
                views.Add(section);
            }
        }

        /// <summary>
        /// Names the view by the name settings; where another view has the name, a counter is added to it.
        /// </summary>
        protected void SetViewNameWithTryCounter(DetailViewNameModel nameSettings, Element mainElement, AssemblyViewConfigItem item, View view)
        {
            var name = DetailViewMakeshiftAssemblyUtils.GetDetailViewName(nameSettings, mainElement, ElementForPersistance, item.ViewName);
            var tryName = name;
            for (var counter = 1; counter < 1000; counter++)
            {
                try
                {
                    view.Name = tryName;
                    return;
                }
                catch
                {
                    tryName = name + " (" + counter + ")";
                }
            }
        }

        private Element LinkElement(Element host, bool byHostItself)
        {
            return byHostItself || ElementForPersistance == null ? host : ElementForPersistance;
        }
    }
}
