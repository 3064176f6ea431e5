using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Removes the free detail views (makeshift assembly views) that outlived their host.
    /// </summary>
    public class DetailViewMakeshiftAssemblyPurger
    {
        private readonly Document _doc;

        public DetailViewMakeshiftAssemblyPurger(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Deletes the views of each host (the key: the host's unique id) that the document no longer holds; with
        /// removeFromGroups their entries leave the groups too, and with regenerate the document regenerates after.
        /// </summary>
        public void PurgeViewsWithNoHost(Dictionary<string, List<ViewSection>> groupedMakeshiftViews, bool removeFromGroups, bool regenerate = false)
        {
            foreach (var uid in groupedMakeshiftViews.Keys.Where(x => _doc.GetElement(x) == null).ToList())
            {
                var ids = groupedMakeshiftViews[uid].Select(x => x.Id).ToList();
                if (ids.Any())
                {
                    _doc.Delete(ids);
                }
                if (removeFromGroups)
                {
                    groupedMakeshiftViews.Remove(uid);
                }
            }
            if (regenerate)
            {
                _doc.RegenerateDocument();
            }
        }
    }
}
