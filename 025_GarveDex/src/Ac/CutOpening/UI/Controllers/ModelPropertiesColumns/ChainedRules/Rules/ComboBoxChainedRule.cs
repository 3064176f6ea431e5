/*
 * Builds a DataGridComboBoxColumn for enumeration parameters, with the parameter's members as
 * items, Description shown and Value selected. Construct sets up an enumeration converter from
 * DocH, TaskExecutor and the three action properties. It binds the selected value through a
 * MultiBinding over ParameterValues of the row item and the row item itself, and Predicate accepts
 * parameters for which IsEnum is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GarveDex.BimCore.ExtensionMethods;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimTreeCore.Converters;
using GarveDex.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;

namespace Ac.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules;

public class ComboBoxChainedRule
{
    public string Uid { get; set; } = "1C0BAC76-181D-413A-81EA-BDAB7389B9CF";
    public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
    public IExecutor<Action> TaskExecutor { get; set; }
    public DocumentContainer DocH { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }
    
    /// <summary>
    /// Leaves DocH, BindingModeProvider and TaskExecutor null, so they must be set before
    /// Construct, which calls BindingModeProvider.Provide.
    /// </summary>
    public ComboBoxChainedRule()
    {
    }
    
    public ComboBoxChainedRule(DocumentContainer docH,
        IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
    {
        DocH = docH;
        BindingModeProvider = bindingModeProvider;
        TaskExecutor = taskExecutor;
    }
    
    public DataGridColumn Construct(ParamInfoViewModel pIVm)
    {
        // Requires pIVm.Pi to be an IEnumParamInfo, since the as cast yields null otherwise and
        // reading Members then throws. The column takes a member's Value as the cell's selected
        // value.
        DataGridComboBoxColumn dataGridTemplateColumn = new DataGridComboBoxColumn(){ItemsSource = (pIVm.Pi as IEnumParamInfo).Members, DisplayMemberPath = "Description", SelectedValuePath = "Value"};
        ParamInfoMultiValueConverter converter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
            .ForParameter(pIVm)
            .ParameterIsEnumeration(true)
            .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
            .SetSetActionForTransaction(SetConversionAction)
            .SetAfterActionForTransaction(AdditionalAfterConversionAction);
        // A Uid of abc gives the path ParameterValues[abc] on the row item.
        Binding binding = new Binding
        {
            Path = new PropertyPath($"ParameterValues[{pIVm.Pi.Uid}]"),
            Mode = BindingModeProvider.Provide(pIVm.Pi),
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            NotifyOnSourceUpdated = true,
            NotifyOnTargetUpdated = true,
        };
        
        MultiBinding bindings = new MultiBinding
        {
            Converter = converter,
            Bindings = { binding, new Binding { Path = new PropertyPath(".") } }
        };
        // SelectedValueBinding ties the cell to the member's Value, not the member object,
        // matching SelectedValuePath.
        dataGridTemplateColumn.SelectedValueBinding = (bindings);
        dataGridTemplateColumn.Header = pIVm;
        return dataGridTemplateColumn;
    }

    public bool Predicate(IParamInfo pI)
    {
        return pI.IsEnum();
    }
}
