/*
 * Builds a DataGrid template column that shows a yes/no parameter as a CheckBox placed directly in
 * the cell template. Construct binds the CheckBox's IsChecked through a MultiBinding whose
 * converter is set up from DocH, TaskExecutor and the three action properties, and Predicate picks
 * the parameters this rule handles. The parameterless constructor leaves DocH, BindingModeProvider
 * and TaskExecutor null, so they must be assigned before Construct, which calls
 * BindingModeProvider.Provide.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimTreeCore.Converters;
using GarveDex.BimTreeCore.Factories.ModelPropertiesColumns;
using GarveDex.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;

namespace Ac.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules;

public class CheckBoxAsDataTemplateColumnChainedRule : IColumnFactoryRule
{
    public string Uid { get; set; } = "CE797262-BC3F-4AFA-8120-9530214CB81E";
    public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
    public IExecutor<Action> TaskExecutor { get; set; }
    public DocumentContainer DocH { get; set; }
    /// <summary>
    /// The three delegates are read when Construct runs and handed to the converter as its before,
    /// set and after steps, so assigning them later does not reach columns already built.
    /// </summary>
    public Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }

    public CheckBoxAsDataTemplateColumnChainedRule()
    {
    }

    public CheckBoxAsDataTemplateColumnChainedRule(DocumentContainer docH,
        IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
    {
        DocH = docH;
        BindingModeProvider = bindingModeProvider;
        TaskExecutor = taskExecutor;
    }

    public DataGridColumn Construct(ParamInfoViewModel pIVm)
    {
        DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
        DataTemplate dTemplate = new DataTemplate();
        FrameworkElementFactory textBoxFactory = new FrameworkElementFactory(typeof(CheckBox));
        ParamInfoMultiValueConverter converter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
            .ForParameter(pIVm)
            .ParameterIsEnumeration(false)
            .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
            .SetSetActionForTransaction(SetConversionAction)
            .SetAfterActionForTransaction(AdditionalAfterConversionAction);
        
        // Indexes the row item's ParameterValues by the parameter Uid, so a Uid of abc gives the
        // path ParameterValues[abc].
        Binding binding = new Binding
        {
            Path = new PropertyPath($"ParameterValues[{pIVm.Pi.Uid}]"),
            Mode = BindingModeProvider.Provide(pIVm.Pi),
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            NotifyOnSourceUpdated = true,
            NotifyOnTargetUpdated = true
        };

        // The "." binding passes the row item itself, so the converter receives both the stored
        // value and the element it belongs to.
        MultiBinding bindings = new MultiBinding()
        {
            Converter = converter,
            Bindings = {binding, new Binding { Path = new PropertyPath(".")}}
        };

        textBoxFactory.SetValue(UIElement.VisibilityProperty,
            ParamInfoVisibilityConverter.VisibilityBinding(pIVm.Pi));
        // This is a fixed value, not a binding, so a later change to IsReadOnly does not reach
        // columns already built.
        textBoxFactory.SetValue(UIElement.IsEnabledProperty, !pIVm.Pi.IsReadOnly);
        textBoxFactory.SetBinding(ToggleButton.IsCheckedProperty, bindings);
        // Checked and Unchecked both go to the same handler, so either direction of a toggle
        // reaches the converter.
        textBoxFactory.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(converter.CheckBoxValueChanged));
        textBoxFactory.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(converter.CheckBoxValueChanged));
        dTemplate.VisualTree = textBoxFactory;
        dataGridTemplateColumn.CellTemplate = dTemplate;
        dataGridTemplateColumn.Header = pIVm;
        return dataGridTemplateColumn;
    }

    public bool Predicate(IParamInfo pI)
    {
        // Either the Yes/No spec type or a Boolean value type alone is enough to match.
        return pI.Type == SpecTypeId.Boolean.YesNo || pI.ValueType == ParameterValueType.Boolean;
    }
}
