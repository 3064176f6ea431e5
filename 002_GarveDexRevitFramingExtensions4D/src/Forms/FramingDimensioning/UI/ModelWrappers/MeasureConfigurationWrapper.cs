using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.UI.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A smart dimensions configuration as the configuration tree window shows it.
    /// </summary>
    public class MeasureConfigurationWrapper : ModelWrapper<MeasureConfiguration>
    {
        public MeasureConfigurationWrapper(MeasureConfiguration model) : base(model)
        {
        }

        public string Name => Model.Name;
    }
}
