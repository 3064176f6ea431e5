using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Shows a configuration of joined openings in the tabs of its window, with the types filter and the formulas
    /// setting of the framing configuration it belongs to.
    /// </summary>
    public class BindOpeningConfigToViewHellper
    {
        private readonly MainWindow _window;
        private readonly TypesFilter _typesFilter;
        private readonly bool _enableFormulasForWoodElements;

        public BindOpeningConfigToViewHellper(MainWindow window, TypesFilter typesFilter, bool? enableFormulasForWoodElements)
        {
            _window = window;
            _typesFilter = typesFilter;
            _enableFormulasForWoodElements = enableFormulasForWoodElements ?? false;
        }

        /// <summary>The dialog of the configuration, for its window to show.</summary>
        public DefaultFrameInfoWPF Bind(JoinedOpeningConfig config, Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
            => new DefaultFrameInfoWPF(config.JoinType, new DefaultFrameInfo(), _enableFormulasForWoodElements, config,
                doc, beamCache, _window, GLOBAL_STATE.FRAME_HOST_TYPE, ct, mt, _typesFilter);
    }
}
