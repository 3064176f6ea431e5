/*
 * Stores how export file or folder names are built: a default or custom mode, plus a
 * parameter-based naming rule. The mode and the selection view model raise change notifications.
 * The rule is persisted and starts non-null, while the view model is skipped by XML serialization.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.BimCore.Models.NamingPartInfo;
using System.Xml.Serialization;

namespace GarveDex.CncUtils.ExportDestination.Model
{
    public class ExportFileNameSettings: BindableBase
    {
        CncExportFileNameType _exportFileNameType;
        public CncExportFileNameType ExportFileNameType
        {
            get => _exportFileNameType;
            set
            {
                SetProperty(ref _exportFileNameType, value);
            }
        }

        ListViewItemSelectionViewModel<NamingPartParamInfo> _fileNamingByParamsVM;
        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> FileNamingByParamsVM {
            get => _fileNamingByParamsVM;
            set {SetProperty(ref _fileNamingByParamsVM, value); }
        }
        public NamingRuleByParameter FileNamingByParams { get; set; } = new NamingRuleByParameter();
    }
}
