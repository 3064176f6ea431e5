/*
 * Wraps a truss member mark configuration so the tree node and its tabs reach the same model
 * object.
 */
namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View.ViewModel {
    public class TrussMemberMarkConfigurationVm {
        public TrussMemberMarkConfiguration Model { get; set; }
        public TrussMemberMarkConfigurationVm(TrussMemberMarkConfiguration model) {
            Model = model;
        }
    }
}
