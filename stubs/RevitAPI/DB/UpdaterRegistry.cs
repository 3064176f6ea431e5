// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// At a commit, this stub runs only element-addition triggers and passes empty modified and
    /// deleted lists, whereas Revit also runs updaters for modification and deletion triggers.
    /// </summary>
    public class UpdaterRegistry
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

        private static readonly Dictionary<UpdaterId, IUpdater> Updaters = new Dictionary<UpdaterId, IUpdater>();
        private static readonly Dictionary<UpdaterId, List<KeyValuePair<ElementFilter, ChangeType>>> Triggers = new Dictionary<UpdaterId, List<KeyValuePair<ElementFilter, ChangeType>>>();

        public static bool IsUpdaterRegistered(UpdaterId id) => Updaters.ContainsKey(id);

        public static void RegisterUpdater(IUpdater updater)
        {
            Updaters.Add(updater.GetUpdaterId(), updater);
            Triggers[updater.GetUpdaterId()] = new List<KeyValuePair<ElementFilter, ChangeType>>();
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change) => Triggers[id].Add(new KeyValuePair<ElementFilter, ChangeType>(filter, change));

        public static void UnregisterUpdater(UpdaterId id)
        {
            Updaters.Remove(id);
            Triggers.Remove(id);
        }
    }
}
