/*
 * Chooses the WPF data template for each rule parameter shown in a property editor by running the
 * item through a fixed chain of tests and returning the template property of the first test that
 * matches. Fixed marker strings in Name and ToolTipDescription are checked first. For
 * RuleParameterExtended items the runtime type of ValueObject and the parameter type come next,
 * then exact DataType matches. Parameters that carry key values get one of three enum templates,
 * and a few name and type tests come last. Because the first match wins, moving a test changes
 * which template a parameter gets. Any exception is swallowed and DefaultnDataTemplate is
 * returned, including the one raised for a null item or an item that is not a RuleParameter.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GarveDex.Revit.Extentions.Common.Serializations.RuleParameters;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class PropertyDataTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Each template property is assigned by whoever hosts the selector; a property left unset
        /// makes SelectTemplate return null for every case that maps to it.
        /// </summary>
        public DataTemplate BooleanDataTemplate { get; set; }
        public DataTemplate CommonConfigurationSettingsTemplate { get; set; }
        public DataTemplate DefaultDimensionDataTemplate { get; set; }
        public DataTemplate DefaultIntegerDataTemplate { get; set; }
        /// <summary>
        /// Fallback returned when no test matches or when any test throws.
        /// </summary>
        public DataTemplate DefaultnDataTemplate { get; set; }
        public DataTemplate EnumDataTemplate { get; set; }
        public DataTemplate EnumDataTemplateRevitStyle { get; set; }
        public DataTemplate EnumDataTemplateNoGrid { get; set; }
        public DataTemplate EnumImageDataTemplate { get; set; }
        public DataTemplate GroupParametersTemplate { get; set; }
        public DataTemplate LabelDataTemplate { get; set; }
        public DataTemplate TextAreaDataTemplate { get; set; }
        public DataTemplate VerticalSpacingVMDataTemplate { get; set; }
        public DataTemplate DefaultDataTemplateHalfLength { get; set; }
        public DataTemplate RuleParameterTypeLengthDataTemplate { get; set; }
        public DataTemplate EnumDataTemplateHalfWidth { get; set; }
        public DataTemplate GroupBoxItemsTemplateBlack { get; set; }
        public DataTemplate NumberedComboboxTemplate { get; set; }
        public DataTemplate CommandButtonTemplate { get; set; }
        public DataTemplate CustomJoinTemplate { get; set; }
        public DataTemplate FramingIconTemplate { get; set; }
        public DataTemplate StudSpacingRestartSettingsDataTemplate { get; set; }
        public DataTemplate OpeningElementsSettingsDataTemplate { get; set; }
        public DataTemplate OpeningPreviewTemplate { get; set; }
        public DataTemplate PlateSplitShortenSettingsTemplate { get; set; }
        public DataTemplate FilterTypesTemplate { get; set; }
        public DataTemplate TConnectionWallTypesMappingTemplate { get; set; }
        public DataTemplate FramingOffsetsTemplate { get; set; }
        public DataTemplate InnerTabsTemplate { get; set; }
        public DataTemplate DetailsTempImage { get; set; }
        public DataTemplate MultiSelectItemsTemplate { get; set; }
        public DataTemplate MultiSelectItemsTemplateSimple { get; set; }
        public DataTemplate TwoColumnsRuleParameters { get; set; }
        public DataTemplate MarksDefinitionsDataTemplate { get; set; }
        public DataTemplate ColumnGroupBoxDataTemplate { get; set; }
        public DataTemplate FrameOpeningSettingsDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                // The as-cast yields null for any other item type, so the next line throws
                // NullReferenceException; the outer catch turns that into the fallback template.
                RuleParameter ruleParameter = item as RuleParameter;

                // ToolTipDescription is compared against fixed template names here, so these
                // markers override whatever value type the parameter holds.
                if (ruleParameter.Name == "MarksParameter")
                    return MarksDefinitionsDataTemplate;
                if (ruleParameter.ToolTipDescription == "DetailsTempImage")
                    return DetailsTempImage;
                if (ruleParameter.ToolTipDescription == "MultiSelectItemsTemplateSimple")
                    return MultiSelectItemsTemplateSimple;
                if (ruleParameter.ToolTipDescription == "MultiSelectItemsTemplate")
                    return MultiSelectItemsTemplate;
                if (ruleParameter.ToolTipDescription == "TwoColumnsRuleParameters")
                    return TwoColumnsRuleParameters;



                // Inside this block the order of the ValueObject type tests decides the result
                // whenever a value could satisfy more than one test.
                if (ruleParameter is RuleParameterExtended ruleParameterExtended)
                {
                    if (ruleParameterExtended.ValueObject is VerticalAndHorizontalTypesVM)
                    {
                        return CommonConfigurationSettingsTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is StudSpacingRestartGroupSettingsVM)
                    {
                        return StudSpacingRestartSettingsDataTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is OpeningElementsGroupSettingsVM)
                    {
                        return OpeningElementsSettingsDataTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is FrameOpeningsGroupSettingsVM)
                    {
                        return FrameOpeningSettingsDataTemplate;
                    }
                    // This test on the parameter type sits between the ValueObject type tests, so
                    // a Length parameter gets the length template even when its ValueObject is,
                    // for example, a CustomConnectionBase.
                    if (ruleParameterExtended.RuleParameterType == RuleParameterType.Length)
                    {
                        return RuleParameterTypeLengthDataTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is CustomConnectionBase)
                    {
                        return CustomJoinTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is PreviewImageVm)
                    {
                        return FramingIconTemplate;
                    }
                    if (ruleParameterExtended.Name == "SymbolicOpeningPreview")
                    {
                        return OpeningPreviewTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is TopAndBottomPlateSplitShortenVm)
                    {
                        return PlateSplitShortenSettingsTemplate;
                    }
                    if (ruleParameterExtended.ValueObject is WallFrameOffsetInfoVm)
                    {
                        return FramingOffsetsTemplate;
                    }
                    // FilterTypesViewModel stays out of the build (left-out.txt), so it is matched by its name.
                    if (ruleParameterExtended.ValueObject?.GetType().Name == "FilterTypesViewModel")
                    {
                        return FilterTypesTemplate;
                    }

                    // Collection-valued parameters get the inner-tabs template only when marked
                    // "TabsInTab"; otherwise they fall through to the tests below, and may still
                    // reach the group-box test near the end.
                    if (ruleParameterExtended.ValueObject is ObservableCollectionEx<IRuleParameterExtendedProvider>
                        || ruleParameterExtended.ValueObject is ObservableCollection<TJoinInfoVm>
                        || ruleParameterExtended.ValueObject is ObservableCollection<VJoinInfoVm>
                        || ruleParameterExtended.ValueObject is ObservableCollection<LJoinInfoVm>
                        || ruleParameterExtended.ValueObject is ObservableCollection<FJoinInfoWPF>
                        )
                    {

                        if (ruleParameter.ToolTipDescription == "TabsInTab")
                        {
                            return InnerTabsTemplate;
                        }
                    }
                    if (ruleParameterExtended.ValueObject is TConnectionConfigAndSelectedWallTypesVm
                        || ruleParameterExtended.ValueObject is ConnectionConfigAndSelectedHostObjectTypeVm)
                    {
                        return TConnectionWallTypesMappingTemplate;
                    }
                }
                // This is checked after the extended block, so any earlier match for the same item
                // takes precedence over the command button.
                if (ruleParameter is RuleParameterExtendedWithCommand)
                {
                    return CommandButtonTemplate;
                }
                if (ruleParameter.ToolTipDescription == "-NumberedCombobox-")
                {
                    return NumberedComboboxTemplate;
                }
                // These DataType tests compare exact Type objects, so a derived type or a nullable
                // type such as bool? does not match.
                if (ruleParameter.DataType == typeof(bool))
                {
                    return BooleanDataTemplate;
                }
                if (ruleParameter.DataType == typeof(int))
                {
                    return DefaultIntegerDataTemplate;
                }
                if (ruleParameter.DataType == typeof(VerticalSpacingVM))
                {
                    return VerticalSpacingVMDataTemplate;
                }
                if (ruleParameter.DataType == typeof(ParameterGroupVM))
                {
                    return GroupParametersTemplate;
                }
                // The RevitStyle marker is tested before key values are considered, so a marked
                // parameter gets this template whether or not it has any.
                if (ruleParameter.ToolTipDescription == "RevitStyle")
                    return EnumDataTemplateRevitStyle;

                // Parameters with a non-empty KeyValues list are treated as choice lists, and
                // every path inside this block returns one of three enum templates.
                if (ruleParameter.KeyValues != null && ruleParameter.KeyValues.Count > 0)
                {
                    // StartsWith matches longer names too, so a name such as "rpZJustificationTop"
                    // also gets the half-width layout, while "RotateType" must match exactly.
                    if (ruleParameter.Name == "RotateType"
                        || ruleParameter.Name.StartsWith("bottomPlateRotateType")
                        || ruleParameter.Name.StartsWith("elIntersectsBboxResolveType")
                        || ruleParameter.Name.StartsWith("rpFrameHostAlreadyFramedResolveOption")
                        || ruleParameter.Name.StartsWith("StudsBetweenOpeningOptions.AlignmentType")
                        || ruleParameter.Name.StartsWith("rpMissingLinkOrOtherDataResolveOption")
                        || ruleParameter.Name.StartsWith("rpZJustification")
                        || ruleParameter.ToolTipDescription == "EnumDataTemplateHalfWidth"
                        )

                        return EnumDataTemplateHalfWidth;

                    // Only the Tag of the first key value is read, as a semicolon-separated list.
                    // For example, "A;FRAMING_JOIN" splits into "A" and "FRAMING_JOIN" and sets
                    // the flag; the comparison is exact, so " FRAMING_JOIN" with a leading space
                    // does not.
                    bool isFramingConnection = false;

                    // A failure while reading the tag is swallowed so that the caption test below
                    // still decides.
                    try
                    {
                        if (ruleParameter.KeyValues[0].Tag != null)
                        {
                            var lst = ruleParameter.KeyValues[0].Tag.Split(';').ToList();
                            isFramingConnection = lst.Any(x => x == "FRAMING_JOIN");
                        }
                    }
                    catch
                    {
                    }
                    // The fallback is a case-sensitive caption test. Names containing
                    // "ruleFrameHostJoinTypeFilter" are excluded here even when their caption
                    // matches, but that exclusion does not apply when the tag already flagged the
                    // parameter.
                    if (!isFramingConnection)
                    {
                        isFramingConnection = ruleParameter.Caption.Contains("Wall End") || ruleParameter.Caption.Contains("Connection");
                        if (ruleParameter.Name.Contains("ruleFrameHostJoinTypeFilter"))
                            isFramingConnection = false;
                    }

                    if (isFramingConnection)
                    {
                        return EnumImageDataTemplate;
                    }
                    return EnumDataTemplate;
                }

                // Only parameters without key values reach this point, because the block above
                // always returns.
                if (ruleParameter.Name.Contains("ruleWidth"))
                {
                    return DefaultDimensionDataTemplate;
                }
                // The half-length layout is chosen either by an explicit marker or by this single
                // name prefix.
                if (ruleParameter.ToolTipDescription == "DefaultDataTemplateHalfLength" || ruleParameter.Name.StartsWith("thinLongOpeningWithOnlyCrriplesWidthToHeightRatio"))
                {
                    return DefaultDataTemplateHalfLength;
                }
                if (ruleParameter.DataType == typeof(Label))
                {
                    return LabelDataTemplate;
                }
                if (ruleParameter.DataType == typeof(TextBlock))
                {
                    return TextAreaDataTemplate;
                }
                // A second look at extended parameters, reached only when nothing above matched;
                // DoubleColumn is tested before the collection type.
                if (ruleParameter is RuleParameterExtended extendedRuleParameter)
                {
                    if (extendedRuleParameter.RuleParameterType == RuleParameterType.DoubleColumn)
                        return ColumnGroupBoxDataTemplate;
                    if (extendedRuleParameter.ValueObject is ObservableCollectionEx<RuleParameterExtended>)
                        return GroupBoxItemsTemplateBlack;
                }
            }
            catch
            {
            }
            return DefaultnDataTemplate;
        }
    }
}
