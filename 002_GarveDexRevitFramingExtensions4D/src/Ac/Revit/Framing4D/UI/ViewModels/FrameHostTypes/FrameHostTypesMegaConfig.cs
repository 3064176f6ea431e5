using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.ViewModels.FrameHostTypes;
using GarveDex.Utilities.AppDomainUtils;

namespace Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// The host link settings: the host types of the tool's kinds in the document, each with the layers of its
    /// compound structure and the framing and the sheathing or part configurations they are linked to, and the
    /// configurations there are to link. Persist keeps the links in the tool's folder, by host type unique id.
    /// </summary>
    public class FrameHostTypesMegaConfig
    {
        public FrameHostTypesMegaConfig(Document doc, List<FrameConfigurationBase> allFramingConfigurations, List<FrameConfigurationBase> allSheathingConfigurations,
            List<FrameConfigurationBase> allPartConfigurations, IEnumerable<Type> hostObjectTypes)
        {
            FramingConfigurations = allFramingConfigurations;
            SheathingConfigurations = allSheathingConfigurations;
            PartConfigurations = allPartConfigurations;

            var stored = HostObjectAttrbutesAndLayerInfo.ReadLinks();
            HostTypes = hostObjectTypes
                .SelectMany(type => new FilteredElementCollector(doc).OfClass(type).OfType<HostObjAttributes>())
                .Select(hostType => HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType, stored) ?? new HostObjectAttrbutesAndLayerInfo(hostType))
                .ToList();
        }

        public List<FrameConfigurationBase> FramingConfigurations { get; }

        public List<FrameConfigurationBase> SheathingConfigurations { get; }

        public List<FrameConfigurationBase> PartConfigurations { get; }

        public List<HostObjectAttrbutesAndLayerInfo> HostTypes { get; }

        public static FrameHostTypesMegaConfig GetAllLinkInfo(Document doc) => FrameHostTypesMegaConfigExtensions.GetAllLinkInfo(doc);

        /// <summary>The host type's layers and their links; null for a type the document's host types don't hold.</summary>
        public HostObjectAttrbutesAndLayerInfo FindInConfig(HostObjAttributes hostType)
            => HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType, HostTypes);

        public void AddNewSheathingConfig(FrameConfigurationBase configuration) => SheathingConfigurations.Add(configuration);

        public void AddNewPanelingConfig(FrameConfigurationBase configuration) => PartConfigurations.Add(configuration);

        public void RenameSheathingConfig(string configurationId, string configurationName)
        {
            SheathingConfigurations.Where(x => x.Guid == configurationId).ToList().ForEach(x => x.Name = configurationName);
            RenameLinks(configurationId, configurationName);
        }

        public void RenamePanelingConfig(string configurationId, string configurationName)
        {
            PartConfigurations.Where(x => x.Guid == configurationId).ToList().ForEach(x => x.Name = configurationName);
            RenameLinks(configurationId, configurationName);
        }

        /// <summary>
        /// The configuration can no longer be chosen, and the layers linked to it lose their link.
        /// </summary>
        public void DeleteSheathingConfig(string configurationId)
        {
            SheathingConfigurations.RemoveAll(x => x.Guid == configurationId);
            RenameLinks(configurationId, null, unlink: true);
        }

        public void DeletePanelingConfig(string configurationId)
        {
            PartConfigurations.RemoveAll(x => x.Guid == configurationId);
            RenameLinks(configurationId, null, unlink: true);
        }

        /// <summary>
        /// Writes the links of the document's host types, keeping those of host types of other documents.
        /// </summary>
        public void Persist()
        {
            var links = HostObjectAttrbutesAndLayerInfo.ReadLinks().Where(x => HostTypes.All(y => y.HostTypeUniqueId != x.HostTypeUniqueId)).Concat(HostTypes).ToList();
            ApplicationData.SerializeXmlWithPath(links, HostObjectAttrbutesAndLayerInfo.GetLinksPath());
        }

        /// <summary>
        /// The layers linked to the sheathing or part configuration (both are linked by the layer's sheathing
        /// configuration name and id) take its new name, or lose the link.
        /// </summary>
        private void RenameLinks(string configurationId, string configurationName, bool unlink = false)
        {
            foreach (var layer in HostTypes.SelectMany(x => x.LayerInfo).Where(x => x.SheathingConfigurationGUID == configurationId).ToList())
            {
                layer.SheathingConfigurationName = configurationName;
                if (unlink)
                    layer.SheathingConfigurationGUID = null;
            }
        }
    }
}
