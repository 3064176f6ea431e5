/*
 * Wraps a MarkedElementModel for WPF binding and pushes edits of Mark straight into the element's
 * Revit parameter through PI.
 */
#region NameSpaces

using GarveDex.BimCore.Models.Parameters;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Models;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.WraperBase;
using Autodesk.Revit.DB;
using System;

#endregion

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;

public class MarkedElementViewModel : ModelWrapper<MarkedElementModel>
{
    #region Constructors

    public MarkedElementViewModel(MarkedElementModel model) : base(model) {

    }
    #endregion

    /// <summary>
    /// Selection state is kept only in this view model, not in the wrapped model.
    /// </summary>
    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public ParamInfo PI { get => GetValue<ParamInfo>(); set => SetValue(value); }
    public Element E { get => GetValue<Element>(); set => SetValue(value); }

    /// <summary>
    /// The parameter is written only when PI is set and the text actually changes. If that write
    /// throws, the setter returns before SetValue, so the bound value keeps its old text.
    /// </summary>
    public string Mark { get => GetValue<string>(); set
        {
            try 
            {
                if (PI != null)
                { 
                    if (Mark?.ToString() != value?.ToString())
                    {
                        PI[E, true, true, false] = value; // Autodesk.Revit.DB.Parameter.Set in advanced is not very stable, so we need to do validation
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
           
            SetValue(value); 
        } }

    public string MarkOriginalValue => GetOriginalValue<string>();
    public bool MarkIsChanged => GetIsChanged();
}
