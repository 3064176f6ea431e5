/*
 * Binds the generic tree configuration manager to truss member mark configurations. It opens the
 * repository through GetRepository, so a default exists, and wraps each configuration in a tree
 * window view model.
 */
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View {
    public class TrussMemberMarkConfigurationManager : GenericConfigManager<TrussMemberMarkConfiguration, TrussMemberMarkTreeWindowVm> {
        public TrussMemberMarkConfigurationManager(TreeConfigMainWindow form, Autodesk.Revit.DB.Document doc, string activateConfiguration = "") 
            : base(TrussMemberMarkRepository.GetRepository(), x => new TrussMemberMarkTreeWindowVm(x), form, doc, activateConfiguration) {}
    }
}
