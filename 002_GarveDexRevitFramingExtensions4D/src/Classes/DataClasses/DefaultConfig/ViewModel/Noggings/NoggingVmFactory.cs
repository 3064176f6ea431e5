using Autodesk.Revit.DB;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>Makes the tab of one stored nogging row; cut opening noggings get their own tab.</summary>
    public static class NoggingVmFactory
    {
        public static NoggingInfoVM CreateStandard(NoggingInfo noggingInfo, ConfigurationType ct, TypeOfNogging typeOfNogging, int index,
            TypesFilter typesFilter, bool extendEndsEnabled, Document doc, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate)
        {
            if (noggingInfo == null)
                return null;
            return typeOfNogging == TypeOfNogging.CutOpeningsNogging
                ? new CutOpeningsInfoVM(noggingInfo, ct, index, typesFilter)
                : new NoggingInfoVM(noggingInfo, ct, typeOfNogging, index, typesFilter);
        }

        /// <summary>The tab of a row of noggings placed on a frame: the settings of the configuration that placed it.</summary>
        public static NoggingInfoVM CreateStandard(NoggingSettings noggingSettings, ConfigurationType ct, TypeOfNogging typeOfNogging, int index,
            TypesFilter typesFilter, bool extendEndsEnabled, Document doc, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate) =>
            CreateStandard(noggingSettings?.Settings, ct, typeOfNogging, index, typesFilter, extendEndsEnabled, doc, eventAggregator, elementBelongsPredicate);
    }
}
