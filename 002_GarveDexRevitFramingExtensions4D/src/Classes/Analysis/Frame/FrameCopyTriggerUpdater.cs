using System;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    /// <summary>
    /// Told by the host when floors are added (copied), so that the frames of their originals follow them.
    /// </summary>
    public partial class FrameCopyTriggerUpdater : IUpdater
    {
        private static readonly Guid UpdaterGuid = new Guid("5C3B8A52-2E0B-4B1B-9E7F-6A0C1D2E3F40");
        private readonly UpdaterId _updaterId;

        public FrameCopyTriggerUpdater(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        public static void RegisterUpdater(AddInId addInId)
        {
            var updater = new FrameCopyTriggerUpdater(addInId);
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater);
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementCategoryFilter(BuiltInCategory.OST_Floors), Element.GetChangeTypeElementAddition());
            }
        }

        public static void UnregisterUpdater(AddInId addInId)
        {
            var updaterId = new FrameCopyTriggerUpdater(addInId).GetUpdaterId();
            if (UpdaterRegistry.IsUpdaterRegistered(updaterId))
            {
                UpdaterRegistry.UnregisterUpdater(updaterId);
            }
        }

        public void Execute(UpdaterData data)
        {
            CopyFrames(data);
        }

        /// <summary>
        /// The framing engine's copy of the added floors' frames; written with the engine (002).
        /// </summary>
        partial void CopyFrames(UpdaterData data);

        public UpdaterId GetUpdaterId() => _updaterId;

        public ChangePriority GetChangePriority() => ChangePriority.FloorsRoofsStructuralWalls;

        public string GetUpdaterName() => nameof(FrameCopyTriggerUpdater);

        public string GetAdditionalInformation() => "Copies the frames of copied floors.";
    }
}
