using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// What an assembly view was made from, kept on the view: its configuration item, view type,
    /// layer and view template.
    /// </summary>
    public class AssemblyViewInfo
    {
        public AssemblyViewInfo()
        {
        }

        public AssemblyViewInfo(AssemblyViewConfigItem assemblyViewConfigItem, bool isMakeshiftAssembly)
        {
            AssemblyViewConfigItem = assemblyViewConfigItem;
            AssemblieViewType = assemblyViewConfigItem.AssemblieViewType;
            LayerType = assemblyViewConfigItem.LayerType;
            ViewTemplateId = assemblyViewConfigItem.ViewTemplate?.ViewTemplateID ?? -1L;
            IsMakeshiftAssembly = isMakeshiftAssembly;
        }

        public AssemblyViewConfigItem AssemblyViewConfigItem { get; set; }

        public RevitAssemblyViewType AssemblieViewType { get; set; }

        public FrameLayerType LayerType { get; set; }

        public long ViewTemplateId { get; set; } = -1L;

        public bool IsMakeshiftAssembly { get; set; }

        /// <summary>
        /// The name of the view template the view was made with, as the document's template list shows it
        /// (sheets as "number - name"), else the element's name; "" where the document has none.
        /// </summary>
        public string GetViewTemplateName(Document doc, List<ElementAndIdAndName> allViewTemplates)
        {
            var listed = allViewTemplates?.FirstOrDefault(t => t.ElementID != null && t.ElementID.Value == ViewTemplateId);
            return listed?.Name ?? doc?.GetElement(new ElementId(ViewTemplateId))?.Name ?? "";
        }

        public void PersistOn(View view)
        {
            ExtendedDataPersistance.Persist(view, nameof(AssemblyViewInfo), this);
        }

        public static AssemblyViewInfo GetPersisted(View view)
        {
            return ExtendedDataPersistance.GetPersisted<AssemblyViewInfo>(view, nameof(AssemblyViewInfo));
        }
    }
}
