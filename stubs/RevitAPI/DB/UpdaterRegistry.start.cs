// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The updaters registered with the host and the changes that trigger each.</summary>
    public partial class UpdaterRegistry
    {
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
