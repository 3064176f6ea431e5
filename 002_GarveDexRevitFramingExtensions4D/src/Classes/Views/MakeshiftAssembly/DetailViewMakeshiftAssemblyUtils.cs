/*
 * Finds and names makeshift detail views. Views carrying the makeshift identity schema are grouped
 * by their persisted Uid, and a host's views are the group whose key equals the host element's
 * UniqueId. Names are built from configured prefix, parameter and suffix pieces, with the host's
 * mark or room name as the fallback.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    using System.Collections.Generic;
    using System.Linq;
    using GarveDex.ElementUtils;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
    using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
    using GarveDex.Utilities.Extensions;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    public static class DetailViewMakeshiftAssemblyUtils
    {

        public static List<WallAndFrames> GetFrameHosts(UIDocument uiDoc)
        {

            // Selection is handed to the selection manager with fixed flags; the stud information
            // it returns is discarded.
            return FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, out var studsInfo, "", true, true, false, false, false);
        }

        public static Dictionary<string, List<ViewSection>> GroupMakeshiftViewsByHost(Document doc)
        {
            var dict = new Dictionary<string, List<ViewSection>>();
            try
            {
                // Views whose identity cannot be read are skipped; if an exception occurs, the
                // groups collected so far are returned.
                foreach (var makeshiftView in CollectorUtils.GetElementsWithSchema<ViewSection>(doc, MakeshiftAssemblyIdentityPersistance.SchemaGuid))
                {
                    var identity = MakeshiftAssemblyIdentity.GetPersisted(makeshiftView);
                    if (identity != null)
                    {
                        if (!dict.ContainsKey(identity.Uid))
                        {
                            dict.Add(identity.Uid, new List<ViewSection> { makeshiftView });
                        }
                        else
                        {
                            dict[identity.Uid].Add(makeshiftView);
                        }
                    }

                }
            }
            catch
            {
            }
            return dict;
        }

        public static List<View> GetHostViews(Dictionary<string, List<ViewSection>> groupedMakeshiftViews, Element mainElement)
        {
            try
            {
                // Returns an empty list, never null, when the host has no group or the lookup
                // throws, for example on a null element.
                groupedMakeshiftViews.TryGetValue(mainElement.UniqueId, out var allViews);
                if (allViews is null)
                {
                    allViews = new List<ViewSection>();
                }
                return allViews.Cast<View>().ToList();
            }
            catch
            {
            }
            return new List<View>();
        }

        public static List<View> GetHostViews(Element mainElement)
        {
            var allViews = new List<View>();
            try
            {
                if (mainElement != null)
                {
                    // Rescans and regroups every makeshift view in the element's document on each
                    // call; a null element gives an empty list.
                    allViews = GetHostViews(GroupMakeshiftViewsByHost(mainElement.Document), mainElement);
                }
            }
            catch
            {
            }
            return allViews;
        }
        public static ElementId GetDetailViewTypeId(Document doc)
        {
            var id = ElementIdWrapper.Create(-1);
            // Returns the first Detail ViewFamilyType in collector order, or an id wrapping -1
            // when the document has none.
            foreach (var element in new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).ToElements())
            {
                if (element is ViewFamilyType vft && vft.ViewFamily == ViewFamily.Detail)
                {
                    id = element.Id;
                    break;
                }
            }
            return id;
        }



        public static string GetDetailViewName(DetailViewNameModel detailViewNameSettings, Element mainElement, Element assembly, string viewName, string customElementViewName = null)
        {
            var DetailViewName = "";
            try
            {
                if (detailViewNameSettings != null)
                {
                    if (detailViewNameSettings.SelectedItems != null)
                    {
                        // Each selected item adds its prefix, value and suffix in order. Example:
                        // items (D-, HostMark, empty) and (_, ViewName, empty), with mark W12 and
                        // view name Front, give D-W12_Front. Assembly pieces add only their prefix
                        // and suffix when assembly is null.
                        foreach (var selectedItem in detailViewNameSettings.SelectedItems)
                        {
                            DetailViewName += selectedItem.Prefix;
                            switch (selectedItem.Parameter)
                            {
                                case DetailViewNameParameterItemType.HostMark:
                                    // A custom element view name, when given, replaces the host's
                                    // mark or room name.
                                    if (string.IsNullOrEmpty(customElementViewName))
                                    {
                                        DetailViewName += GetViewNameFromParam(mainElement);
                                    }
                                    else
                                    {
                                        DetailViewName += customElementViewName;
                                    }
                                    break;

                                case DetailViewNameParameterItemType.AssemblyName:
                                    if (assembly != null)
                                    {
                                        DetailViewName += assembly.Name;
                                    }
                                    break;

                                case DetailViewNameParameterItemType.AssemblyMark:
                                    if (assembly != null)
                                    {
                                        DetailViewName += GetViewNameFromParam(assembly);
                                    }
                                    break;

                                case DetailViewNameParameterItemType.ViewName:
                                    DetailViewName += viewName;
                                    break;
                                default:
                                    break;
                            }
                            DetailViewName += selectedItem.Suffix;
                        }
                    }

                }
            }
            catch
            {
            }
            // After an exception the text built so far is kept; only a blank or whitespace name
            // falls back to the host's name or mark plus an underscore, such as W12_.
            if (string.IsNullOrWhiteSpace(DetailViewName))
            {
                DetailViewName = GetViewNameFromParam(mainElement) + "_";
            }

            return DetailViewName;
        }
        public static string GetViewNameFromParam(Element mainElement)
        {
            // Spatial elements such as rooms are named by their room name parameter; every other
            // element is named by its mark.
            if (mainElement is SpatialElement)
            {
                return ParameterUtilsAc.GetParameterValueString(mainElement, BuiltInParameter.ROOM_NAME);
            }
            else
            {
                return mainElement.GetMark();
            }
        }
    }
}
