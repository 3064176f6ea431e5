using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The value of the stud spacing rule ("ruleStudSpacingVM"): how the studs are laid out, and the first spacings
    /// from the left and the right end (DGL1, DGR1) that the configuration window calculates for that layout.
    /// </summary>
    public class VerticalSpacingVM : BindableBase
    {
        private SpacingType _studSpacingType;
        private bool _freeBothEndsVisible = true;

        /// <summary>Whether the window shows a configuration's defaults rather than a frame's settings.</summary>
        public bool FormDefaultConfig { get; set; }

        public RuleParameterExtended RuleCalculatedDGL1 { get; set; } = new RuleParameterExtended();

        public RuleParameterExtended RuleCalculatedDGR1 { get; set; } = new RuleParameterExtended();

        public SpacingType StudSpacingType
        {
            get => _studSpacingType;
            set => SetProperty(ref _studSpacingType, value);
        }

        /// <summary>Whether the layout free at both ends may be chosen.</summary>
        public bool FreeBothEndsVisible
        {
            get => _freeBothEndsVisible;
            set => SetProperty(ref _freeBothEndsVisible, value);
        }
    }
}
