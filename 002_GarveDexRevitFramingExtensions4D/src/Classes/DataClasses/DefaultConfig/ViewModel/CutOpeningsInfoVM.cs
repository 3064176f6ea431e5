using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>The tab of the noggings of cut openings: a nogging tab of TypeOfNogging.CutOpeningsNogging.</summary>
    public class CutOpeningsInfoVM : NoggingInfoVM
    {
        public CutOpeningsInfoVM(NoggingInfo noggingInfo, ConfigurationType ct, int index, TypesFilter typesFilter)
            : base(noggingInfo, ct, TypeOfNogging.CutOpeningsNogging, index, typesFilter)
        {
        }
    }
}
