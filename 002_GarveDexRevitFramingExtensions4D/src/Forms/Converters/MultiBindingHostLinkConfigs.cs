/*
 * Builds the list of configuration display names offered for a layer. Outside smart walls mode,
 * the bound configurations are narrowed by the layer's FrameLayerType and by the active material
 * tool, with NONE entries kept. In smart walls mode, a None entry is ensured and smart-wall
 * configurations must match the layer thickness. On any exception it returns only the first
 * configuration's name, or an empty list.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters;

using Classes.DataClasses.DefaultConfig.Config;
using Classes.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ac.Mui;
using System.Windows.Data;
using System.Windows.Markup;
using Ac.Revit.Framing4D.UI.ViewModels;
using Frame.Layers;

/// <summary>
///     MultiBinding converter for FrameConfigurationBase.
/// </summary>
public class MultiBindingHostLinkConfigs : MarkupExtension, IMultiValueConverter
{
    #region Properties impl

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var tmp = values[0] as List<FrameConfigurationBase>;
        try
        {
            if (!GLOBAL_STATE.SMART_WALLS)
            {
                // values[1] is unboxed as FrameLayerType. A missing or differently typed second
                // value therefore throws and lands in the fallback.
                var val = (FrameLayerType)values[1];

                tmp = ConfigurationTypeToFrameLayerTypeMapper.GetAllowed(tmp, val);

                if (GLOBAL_STATE.IsConcreteTool())
                {
                    tmp = tmp!.Where(x => x.StrMaterialType == Autodesk.Revit.DB.Structure.StructuralMaterialType.PrecastConcrete || x.Ct == ConfigurationType.NONE).ToList();
                }
                else if (GLOBAL_STATE.IsSteelTool())
                {
                    tmp = tmp!.Where(x => x.StrMaterialType == Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel || x.Ct == ConfigurationType.NONE).ToList();
                }
                else if (GLOBAL_STATE.IsWoodTool())
                {
                    tmp = tmp!.Where(x => x.StrMaterialType == Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood || x.Ct == ConfigurationType.NONE).ToList();
                }

                try
                {
                    var layerInfo = values[2] as HostObjectLayerConfigVM;
                    // Applies to a layer whose ConfigurationGUID is set and not "-1", and whose
                    // ConfigurationName matches no remaining configuration. That layer gets a wood
                    // placeholder with a localized "Not Found" display name, so its saved choice
                    // still shows. A failure here is swallowed and the list is returned without
                    // the placeholder.
                    if (layerInfo is not null && !string.IsNullOrWhiteSpace(layerInfo.ConfigurationGUID) && layerInfo.ConfigurationGUID != "-1" && tmp!.All(c => c.Name != layerInfo.ConfigurationName))
                    {
                        tmp!.Add(new FrameConfigurationBase(layerInfo.ConfigurationName,
                            "invalidGuid",
                            ConfigurationType.Wood,
                            1,
                            $"-- {Localization.GetString("titleNotFound", "Not Found")} - {layerInfo.ConfigurationName} --"));
                    }
                }
                catch
                {
                }

                // This branch returns a lazy sequence of names, whereas the smart walls branch
                // returns a List.
                return tmp!.Select(x => x.DisplayName);
            }

            if (tmp?.Any(x => x.Name == EnumHellper.GetDescription(ConfigurationType.NONE)) == false)
            {
                // Insert acts on the bound list itself, so the None entry stays in the source. A
                // null list skips the insert and fails further on.
                tmp.Insert(0, FrameConfigurationBase.GetNone());
            }

            if (values.Length > 2)
            {
                if (values[2] is HostObjectLayerConfigVM layerInfo)
                {
                    // The list is copied first so the thickness filter does not shrink the bound
                    // list. Only FrameConfigurationBaseSmartWalls entries are tested, and one is
                    // dropped unless its ThicknessApi is within 1e-4 of the layer's value. For
                    // example, 0.5 against 0.50005 is kept, and 0.5 against 0.501 is removed.
                    tmp = tmp!.ToList();
                    tmp.RemoveAll(x => x is FrameConfigurationBaseSmartWalls fcbsw && !(Math.Abs(fcbsw.ThicknessApi - layerInfo.ThickensApi) < 1e-4));
                }
            }

            return tmp!.Select(x => x.DisplayName).ToList();
        }
        catch
        {
        }

        return tmp is { Count: > 0 } ? new List<string> { tmp[0].DisplayName } : new List<string>();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    #endregion
}
