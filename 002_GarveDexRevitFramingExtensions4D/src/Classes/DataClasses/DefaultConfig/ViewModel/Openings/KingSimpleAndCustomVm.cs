using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The king studs' tab of an opening; the parts use only the element predicate of a configuration's tabs.
    /// </summary>
    public class KingSimpleAndCustomVm
    {
        /// <summary>A configuration has no frame yet, so no element belongs to it.</summary>
        public static WeakFunc<string, bool> GetNonExistingElementBelongs() => new WeakFunc<string, bool>(_ => false, true);
    }
}
