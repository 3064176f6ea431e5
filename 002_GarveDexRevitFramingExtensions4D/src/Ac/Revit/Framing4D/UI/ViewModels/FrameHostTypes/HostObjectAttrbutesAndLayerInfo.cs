using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.AppDomainUtils;

namespace Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// A host type (by unique id) and the layers of its compound structure with their links: the kind of frame
    /// each layer gets and the configurations it uses. The links are kept in the tool's folder (HostLinks.xml).
    /// </summary>
    public class HostObjectAttrbutesAndLayerInfo
    {
        private const string LinksFileName = "HostLinks.xml";

        public HostObjectAttrbutesAndLayerInfo()
        {
        }

        /// <summary>
        /// The host type with its layers (those between its first and last core layer in the core), none linked yet.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo(HostObjAttributes hostType)
        {
            var structure = hostType.GetCompoundStructure();
            var layers = structure?.GetLayers() ?? new List<CompoundStructureLayer>();
            HostTypeUniqueId = hostType.UniqueId;
            HostTypeName = hostType.Name;
            LayerInfo = layers.Select((layer, i) => new HostObjectLayerConfigVM
            {
                Number = i + 1,
                Function = layer.Function.ToString(),
                ThickensApi = layer.Width,
                Thickness = layer.Width.ToString(),
                IsInCoreBoundary = i >= structure.GetFirstCoreLayerIndex() && i <= structure.GetLastCoreLayerIndex()
            }).ToList();
        }

        public string HostTypeUniqueId { get; set; }

        public string HostTypeName { get; set; }

        public List<HostObjectLayerConfigVM> LayerInfo { get; set; } = new List<HostObjectLayerConfigVM>();

        /// <summary>
        /// The links of the host type among the links given (the kept ones where none are); null where it has none.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjAttributes hostType, List<HostObjectAttrbutesAndLayerInfo> links = null)
        {
            return hostType == null ? null : (links ?? ReadLinks()).FirstOrDefault(x => x.HostTypeUniqueId == hostType.UniqueId);
        }

        /// <summary>
        /// The link of the host type's layer (the row at the layer's place); null where the type has no such row.
        /// </summary>
        public HostObjectLayerConfigVM FindInConfig(Document doc, HostObjectLayerForConfig layer)
        {
            return layer == null ? null : LayerInfo?.FirstOrDefault(x => x.Number - 1 == layer.LayerIndex);
        }

        public static List<HostObjectAttrbutesAndLayerInfo> ReadLinks()
        {
            try
            {
                var path = GetLinksPath();
                if (File.Exists(path))
                {
                    return ApplicationData.DeserializeXmlFromPath(typeof(List<HostObjectAttrbutesAndLayerInfo>), path, false) as List<HostObjectAttrbutesAndLayerInfo> ?? new List<HostObjectAttrbutesAndLayerInfo>();
                }
            }
            catch
            {
            }

            return new List<HostObjectAttrbutesAndLayerInfo>();
        }

        public static string GetLinksPath() => Path.Combine(ApplicationData.GetFolderInApplicationDataAndToolFolder("HostLinks"), LinksFileName);

        /// <summary>
        /// The link of the host type's layer (the row at the layer's place); null where the type has no such row.
        /// </summary>
        public HostObjectLayerConfigVM FindInConfig(Document doc, GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo layer)
        {
            return layer == null ? null : LayerInfo?.FirstOrDefault(x => x.Number - 1 == layer.LayerIndex);
        }
    }
}
