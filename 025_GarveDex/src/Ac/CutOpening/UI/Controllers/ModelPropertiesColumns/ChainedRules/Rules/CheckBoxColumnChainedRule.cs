/*
 * Builds a DataGridCheckBoxColumn for yes/no parameters, binding the cell's checked state through
 * a MultiBinding whose converter is set up from DocH, TaskExecutor and the three action
 * properties. Construct reads the binding mode once from BindingModeProvider and binds to
 * ParameterValues of the row item, keyed by the parameter Uid. It applies the same visibility
 * binding to the display and editing CheckBoxes. Predicate decides which parameters the rule
 * handles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimTreeCore.Converters;
using GarveDex.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;

namespace Ac.CutOpening.UI.Controllers.ModelPropertiesColumns.ChainedRules.Rules;

public class CheckBoxColumnChainedRule
{
    public string Uid { get; set; } = "AE0DFDF0-4F43-4EE6-9665-31119EC6E99C";
    public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
    public IExecutor<Action> TaskExecutor { get; set; }
    public DocumentContainer DocH { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }
    public Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }

    /// <summary>
    /// Leaves the dependencies null, so DocH, BindingModeProvider and TaskExecutor must be set
    /// before Construct, which calls BindingModeProvider.Provide.
    /// </summary>
    public CheckBoxColumnChainedRule()
    {
    }


    public CheckBoxColumnChainedRule(DocumentContainer docH,
        IValueProvider<IParamInfo, BindingMode> bindingModeProvider, IExecutor<Action> taskExecutor)
    {
        DocH = docH;
        BindingModeProvider = bindingModeProvider;
        TaskExecutor = taskExecutor;
    }

    public DataGridColumn Construct(ParamInfoViewModel pIVm)
    {
        DataGridCheckBoxColumn dataGridTemplateColumn = new DataGridCheckBoxColumn();
        BindingMode mode = BindingModeProvider.Provide(pIVm.Pi);
        ParamInfoMultiValueConverter converter = ParamInfoMultiValueConverter.Init(DocH, TaskExecutor)
            .ForParameter(pIVm)
            .ParameterIsEnumeration(false)
            .SetBeforeActionForTransaction(AdditionalBeforeConversionAction)
            .SetSetActionForTransaction(SetConversionAction)
            .SetAfterActionForTransaction(AdditionalAfterConversionAction);
        Binding binding = new Binding
        {
            Path = new PropertyPath($"ParameterValues[{pIVm.Pi.Uid}]"),
            Mode = mode,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            NotifyOnSourceUpdated = true,
            NotifyOnTargetUpdated = true
        };

        // The "." binding passes the row item itself beside the stored value, so the converter
        // knows which element the value belongs to.
        MultiBinding bindings = new MultiBinding()
        {
            Converter = converter,
            Bindings = {binding, new Binding { Path = new PropertyPath(".")}}
        };

        // Assigned as the column's Binding, so DataGridCheckBoxColumn uses it for IsChecked on the
        // CheckBox it generates for the cell.
        dataGridTemplateColumn.Binding = bindings;
        Binding visibilityBinding = ParamInfoVisibilityConverter.VisibilityBinding(pIVm.Pi);
        Style elementStyle = new Style(typeof(CheckBox));
        elementStyle.Setters.Add(new Setter(UIElement.VisibilityProperty, visibilityBinding));
        // ElementStyle covers the CheckBox shown in display mode and EditingElementStyle the one
        // shown while the cell is edited. Both carry the same visibility binding, so the cell
        // hides the same way in either mode.
        Style editingElementStyle = new Style(typeof(CheckBox));
        editingElementStyle.Setters.Add(new Setter(UIElement.VisibilityProperty, visibilityBinding));
        dataGridTemplateColumn.ElementStyle = elementStyle;
        dataGridTemplateColumn.EditingElementStyle = editingElementStyle;
        dataGridTemplateColumn.Header = pIVm;
        return dataGridTemplateColumn;
    }

    public bool Predicate(IParamInfo pI)
    {
        return pI.Type == SpecTypeId.Boolean.YesNo || pI.ValueType == ParameterValueType.Boolean;
    }
}
