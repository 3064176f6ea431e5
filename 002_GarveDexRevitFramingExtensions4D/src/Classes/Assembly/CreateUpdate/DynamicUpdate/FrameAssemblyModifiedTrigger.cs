using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// Told by the host when an assembly changes, while the main assembly and copies system is on (the tool settings'
    /// EnableMainAssemblyAndCopiesSystem registers it, turning the system off takes it away).
    /// </summary>
    public partial class FrameAssemblyModifiedTrigger : IUpdater
    {
        private static readonly Guid UpdaterGuid = new Guid("8E1F3C6A-4B2D-4F7E-9A15-3D6C2B7E0F91");
        private readonly UpdaterId _updaterId;

        public FrameAssemblyModifiedTrigger(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        public static void RegisterUpdater(AddInId addInId, UIControlledApplication uiApp) => RegisterUpdater(addInId);

        public static void RegisterUpdater(AddInId addInId, UIApplication uiApp) => RegisterUpdater(addInId);

        public static void UnregisterUpdater(AddInId addInId, UIControlledApplication uiApp) => UnregisterUpdater(addInId);

        public static void UnregisterUpdater(AddInId addInId, UIApplication uiApp) => UnregisterUpdater(addInId);

        private static void UnregisterUpdater(AddInId addInId)
        {
            var updaterId = new FrameAssemblyModifiedTrigger(addInId).GetUpdaterId();
            if (UpdaterRegistry.IsUpdaterRegistered(updaterId))
            {
                UpdaterRegistry.UnregisterUpdater(updaterId);
            }
        }

        private static void RegisterUpdater(AddInId addInId)
        {
            var updater = new FrameAssemblyModifiedTrigger(addInId);
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater);
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementCategoryFilter(BuiltInCategory.OST_Assemblies), Element.GetChangeTypeAny());
            }
        }

        public void Execute(UpdaterData data)
        {
            UpdateCopies(data);
        }

        /// <summary>
        /// The copies of a changed main assembly follow it; written with the assembly engine (002).
        /// </summary>
        partial void UpdateCopies(UpdaterData data);

        public UpdaterId GetUpdaterId() => _updaterId;

        public ChangePriority GetChangePriority() => ChangePriority.FloorsRoofsStructuralWalls;

        public string GetUpdaterName() => nameof(FrameAssemblyModifiedTrigger);

        public string GetAdditionalInformation() => "Keeps the copies of a main assembly as it is.";
    }
}
