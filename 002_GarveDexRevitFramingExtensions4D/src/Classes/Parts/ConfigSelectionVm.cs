/*
 * Holds the data behind the configuration selection dialogs. ConfigSelectionVm carries the list of
 * LayerVm rows, a prompt text, a column caption and two flags that show or hide the sheathing and
 * framing-layer-type columns. Each LayerVm describes one layer by number, function, material and
 * thickness, and offers its choices in Configs. It records the user's pick in SelectedConfigId and
 * SelectedFrameLayerType, the only two properties that raise change notification through
 * SetProperty.
 */
using GarveDex.Common.Model;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.Enums;


using Microsoft.Xaml.Behaviors;

using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts;

public class ConfigSelectionVm:BindableBase
{
    public List<LayerVm> Layers { get; }
    public string InstructionText { get; set; }
    public bool IsSheathingColumnVisible { get; set; }
    public bool IsFramingLayerTypeColumnVisible { get; set; }
    /// <summary>
    /// Defaults to a localized caption looked up by key; callers may overwrite it.
    /// </summary>
    public string ConfigurationColumnLabel { get; set; } = Ac.Mui.Localization.GetString("captionSheathingPanelingConfiguration");

    public ConfigSelectionVm(List<LayerVm> layers)
    {
        Layers = layers;

    }
}

public class LayerVm : BindableBase
{
    public int LayerNumber { get; set; }
    public string Function { get; set; }
    public string Material { get; set; }
    public string Thickness { get; set; }
    private List<DisplayModel> _configs;
    public bool IsSelected { get; set; }
    public List<DisplayModel> Configs
    {
        get
        {
            // Every read drops any entry whose Id is "-1", puts a new localized none entry with Id
            // "-1" in front and stores the result. The list therefore holds exactly one none
            // entry, always first, however often it is read; for example [A, -1, B] becomes [-1,
            // A, B]. The backing list must be set by the constructor or the setter before the
            // first read.
            _configs = _configs.Where(x=>x.Id!="-1").Prepend(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone"))).ToList();
            return _configs;
        }
        set => _configs = value;
    }
    public List<EnumerationMember> FrameLayerTypes { get; set; }
    private FrameLayerType _selectedFrameLayerType;
    public FrameLayerType SelectedFrameLayerType
    {
        get => _selectedFrameLayerType;
        set=>SetProperty(ref _selectedFrameLayerType, value);
    }

    private string _selectedConfigId;

    public string SelectedConfigId
    {
        get => _selectedConfigId; 
        set => SetProperty(ref _selectedConfigId, value);
    }
    public LayerVm()
    {
        
    }
    public LayerVm(int layerNumber, string function, string material, string thickness, List<DisplayModel> configs, string selectedConfigId)
    {
        LayerNumber = layerNumber;
        Function = function;
        Material = material;
        Thickness = thickness;
        // Stored without the none entry, which is added on the first read of Configs.
        _configs = configs;
        SelectedConfigId = selectedConfigId;
    }
}
