/*
 * Gathers framing, sheathing and part configuration summaries from their repositories and passes
 * them to a FrameHostTypesMegaConfig built for a document. The Revit host types passed along with
 * them depend on the current frame host mode. The public GetAllLinkInfo picks the host element
 * types from global state, the private overload loads the three lists, and GetConfig only
 * constructs the result. Callers that already hold the lists can call GetConfig directly and skip
 * the repository reads.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using Config = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;

namespace GarveDex.Revit.FramingExtensions4D.ViewModels.FrameHostTypes {
    public static class FrameHostTypesMegaConfigExtensions {
        /// <summary>
        /// Floor frames cover floor and ceiling types, roof mode covers roof types, and everything
        /// else falls back to wall types. The floor check runs first, so it wins even if IsRoof
        /// would also be true.
        /// </summary>
        public static Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.FrameHostTypesMegaConfig GetAllLinkInfo(Document doc) {
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame) {
                return GetAllLinkInfo(doc, new List<System.Type>() { typeof(FloorType), typeof(CeilingType) });
            }

            if (GLOBAL_STATE.IsRoof()) {
                return GetAllLinkInfo(doc, new List<System.Type>() { typeof(RoofType) });
            }

            return GetAllLinkInfo(doc, new List<System.Type>() { typeof(WallType) });
        }

        /// <summary>
        /// Framing entries come straight from the wall configuration repository. Sheathing and part
        /// entries keep only name and GUID, with configuration type NONE, 0 and null for the
        /// remaining constructor arguments. The false flag passed to GetConfigBaseInfo goes through
        /// unchanged.
        /// </summary>
        private static Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.FrameHostTypesMegaConfig GetAllLinkInfo(Document doc, IEnumerable<System.Type> hostObjectTypes) {
            WallPlusConfigRepository m_GenericRepository = WallPlusConfigRepository.GetConfigurationsRepository();

            var sheathingConfigurationVmRepository = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
            var partConfigurationVmRepository      = PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();

            List<Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase> framingConfigurations = m_GenericRepository.GetConfigBaseInfo();
            List<Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase> sheathingConfigurations = sheathingConfigurationVmRepository
                                                                                                      .GetConfigBaseInfo(false)
                                                                                                      .Select(config => new Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase(config.ConfigurationName, config.GUID, Config.ConfigurationType.NONE, 0, null))
                                                                                                      .ToList();

            var partConfigurations = partConfigurationVmRepository                                            
                                    .GetConfigBaseInfo(false)
                                    .Select(config => new Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase(config.ConfigurationName, config.GUID, Config.ConfigurationType.NONE, 0, null))
                                    .ToList();


            return GetConfig(doc,framingConfigurations, sheathingConfigurations, partConfigurations, hostObjectTypes);
        }


        /// <summary>
        /// Only constructs the result from the lists given; no repository is read here.
        /// </summary>
        public static Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.FrameHostTypesMegaConfig GetConfig(Document doc, List<Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase> allFramingConfigurations, List<Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase> allSheathingConfigurations, List<Ac.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase> allPartConfigurations, IEnumerable<System.Type> hostObjectTypes) {
            return new Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.FrameHostTypesMegaConfig(doc, allFramingConfigurations, allSheathingConfigurations, allPartConfigurations, hostObjectTypes);
        }
    }
}
