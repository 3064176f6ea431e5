// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class UpdaterRegistry
    {
        /// <summary>At a transaction's commit: each updater whose element-addition trigger passes added elements runs with them.</summary>
        internal static void Run(Document document, ICollection<ElementId> added)
        {
            foreach (var updater in Updaters.ToList())
            {
                var ids = added.Where(id => Triggers[updater.Key].Any(t => t.Value.Name == "ElementAddition" && t.Key.PassesFilter(document, id))).ToList();
                if (ids.Count > 0) updater.Value.Execute(new UpdaterData(document, ids, new List<ElementId>(), new List<ElementId>()));
            }
        }
    }
}
