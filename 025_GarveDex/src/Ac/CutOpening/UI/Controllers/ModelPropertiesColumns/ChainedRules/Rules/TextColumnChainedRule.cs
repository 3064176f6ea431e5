/*
 * Builds a DataGridTextColumn that edits a parameter as text through a MultiBinding over the row
 * item's ParameterValues, keyed by the parameter Uid, and over the row item itself. Construct
 * reads the mode from BindingModeProvider and sets up the converter from DocH, TaskExecutor and
 * the three action properties without calling ParameterIsEnumeration. Predicate decides which
 * parameters fall to this rule.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.ExtensionMethods;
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

public class TextColumnChainedRule : IColumnFactoryRule
{
    public string Uid { get; set; } = "CC733491-5F48-4DE2-9198-B0C1A9AB760E";
    public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
    public IExecutor<Action> TaskExecutor { get; set; }
    public DocumentContainer DocH { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }
    
    /// <summary>
    /// Leaves the dependencies null, so DocH, BindingModeProvider and TaskExecutor must be set
    /// before Construct.
    /// </summary>
    public TextColumnChainedRule()
    {
    }

    public TextColumnChainedRule(DocumentContainer docH,
        IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
    {
        DocH = docH;
        BindingModeProvider = bindingModeProvider;
        TaskExecutor = taskExecutor;
    }

    public DataGridColumn Construct(ParamInfoViewModel pIVm)
    {
        DataGridTextColumn dataGridTemplateColumn = new DataGridTextColumn();
        BindingMode mode = BindingModeProvider.Provide(pIVm.Pi);
        ParamInfoMultiValueConverter converter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
            .ForParameter(pIVm)
            .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
            .SetSetActionForTransaction(SetConversionAction)
            .SetAfterActionForTransaction(AdditionalAfterConversionAction);
        // Unlike the bindings built by the other rules here, this one also sets
        // NotifyOnValidationError.
        Binding binding = new Binding
        {
            Path = new PropertyPath($"ParameterValues[{pIVm.Pi.Uid}]"),
            Mode = mode,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            NotifyOnSourceUpdated = true,
            NotifyOnTargetUpdated = true,
            NotifyOnValidationError = true
        };

        MultiBinding bindings = new MultiBinding()
        {
            Converter = converter,
            Bindings = {binding, new Binding { Path = new PropertyPath(".")}}
        };

        // The column's Binding is the MultiBinding, so the text cell reads and writes through the
        // converter.
        dataGridTemplateColumn.Binding = bindings;
        dataGridTemplateColumn.Header = pIVm;
        return dataGridTemplateColumn;
    }

    /// <summary>
    /// Null-conditional access makes a null pI return false. Otherwise any parameter with a
    /// non-null P matches, and one with a null P matches only if its value type is String or
    /// Double.
    /// </summary>
    public bool Predicate(IParamInfo pI)
    {
        return pI?.P != null || pI?.ValueType == ParameterValueType.String ||
               pI?.ValueType == ParameterValueType.Double;
    }
}
