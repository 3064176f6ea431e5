/*
 * Tracks whether a model has pending changes and lets callers accept them; the revertible variant
 * can also reject them.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Tracking
{
    public interface IChangeTracking
    {
        bool HasChanges { get; }

        void AcceptChanges();
    }

    public interface IRevertibleChangeTracking : IChangeTracking
    {
        void RejectChanges();
    }
}
