/*
 * Offers a grid context-menu command that asks the user for one new value of the parameter under
 * the selected column and writes it to the chosen elements. Selection events from the event
 * aggregator feed a stored selection that both CanExecute and Execute read. Execute first sets the
 * value on each display model and drops the ones that throw. It then passes a delegate to the task
 * executor that writes the value to the model elements inside a transaction, calling the optional
 * before, set and after hooks for each element. The constructor is private, so Create is the only
 * path that supplies the task executor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GarveDex.BimCore.Enumerations;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using GarveDex.CommonControls.UI.Commands;
using GarveDex.CommonControls.UI.DialogService;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.CommonControls.UI.Progress;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.Converters;
using GarveDex.Wpf.Extensions.Enums;
using GarveDex.Wpf.Extensions.ValidationRules;
using Ac.Mui;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.Common.Model;
using GarveDex.BimCore.ExtensionMethods;
using GarveDex.BimTreeCore.UI.Events;
using GarveDex.BimTreeCore.UI.Model;
using GarveDex.BimTreeCore.Converters;
using GarveDex.CollectionExtensions;
using GarveDex.ElementExtentions;
using Prism.Events;


namespace GarveDex.BimTreeCore.ViewModels.MenuManager.DataGridCommands
{
    public class ChangeValueCommand: IUiCommand, IUiMenuItem
    {
        private IMessageDialogService _messageDialogService;
        private RelayCommand _command;
        private readonly DocumentContainer _docH;
        private readonly IEventAggregator _eventAggregator;
        private IExecutor<Action> _taskExecutor;
        /// <summary>
        /// Holds the last selection received by DataGridSelectionChanged; it stays null until the
        /// first event, which keeps CanExecute false.
        /// </summary>
        private DataGridSelectionChangedArgs _currentSelectedCellsArgs;
        public static string Uid = "ChangeValueCommand";

        public CommandVisualState VisualState { get; set; }
        public MenuItemIdentification Group { get; set; }
        public MenuItemIdentification Id { get; set; }
        public ICommand Command
        {
            get => _command;
            set => _command = value as RelayCommand;
        }
        public Visibility VisibilityState { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.MainWindow;
        /// <summary>
        /// Starts as the empty reporter, so a reporter is present even when SetProgressReporter is
        /// never called.
        /// </summary>
        private IProgressReportService _progressReportService = GarveDex.CommonControls.UI.Progress.EmptyProgressReporter.Empty;
        private ChangeValueCommand(MenuItemIdentification groupId, DocumentContainer docH,IEventAggregator eventAggregator)
        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            Group = groupId;
            Id = MenuItemIdentification.Create(Localization.GetString(GlobalConstants.menuItemChangeValue, "Change Value"), Uid);
            Command = new RelayCommand(Execute, CanExecute);
            // Every selection change in a grid reaches DataGridSelectionChanged, which stores the
            // arguments and makes the UI re-query CanExecute.
            eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Subscribe(DataGridSelectionChanged);
        }

        /// <summary>
        /// The constructor is private, so this is how an instance gets its task executor; the hook
        /// and reporter setters return the same instance and can be chained after this call.
        /// </summary>
        public static ChangeValueCommand Create(MenuItemIdentification groupId, DocumentContainer docH,IExecutor<Action> taskExecutor, IEventAggregator eventAggregator) => new ChangeValueCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
        private ChangeValueCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
        {
            _taskExecutor = taskExecutor;
            return this;
        }

        /// <summary>
        /// These optional per-element hooks run inside the transaction in a fixed order: before,
        /// then set, then after. Each receives the element, the parameter and the new value. When a
        /// set hook is present, it replaces the default SetElementValue call.
        /// </summary>
        private Action<GarveDex.BimCore.Models.BimElement.IBimElement,GarveDex.BimCore.Models.Parameters.IParamInfo,object>? _beforeSetAction;
        private Action <GarveDex.BimCore.Models.BimElement.IBimElement,GarveDex.BimCore.Models.Parameters.IParamInfo,object>? _setAction;
        private Action<GarveDex.BimCore.Models.BimElement.IBimElement, GarveDex.BimCore.Models.Parameters.IParamInfo,object>? _afterSetAction;

        public ChangeValueCommand SetBeforeActionForTransaction(Action<GarveDex.BimCore.Models.BimElement.IBimElement,GarveDex.BimCore.Models.Parameters.IParamInfo,object> action)
        {
            _beforeSetAction = action;
            return this;
        }
        public ChangeValueCommand SetSetActionForTransaction(Action<GarveDex.BimCore.Models.BimElement.IBimElement,GarveDex.BimCore.Models.Parameters.IParamInfo,object> action)
        {
            _setAction = action;
            return this;
        }
        public ChangeValueCommand SetAfterActionForTransaction(Action<GarveDex.BimCore.Models.BimElement.IBimElement,GarveDex.BimCore.Models.Parameters.IParamInfo,object> action)
        {
            _afterSetAction = action;
            return this;
        }
        public ChangeValueCommand SetProgressReporter(IProgressReportService progressReportService)
        {
            _progressReportService = progressReportService;
            return this;
        }

        /// <summary>
        /// Any exception from storing the selection or raising the change notification is swallowed
        /// here, so the publisher of the event sees none.
        /// </summary>
        private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
        {
            try
            {
                _currentSelectedCellsArgs = selectedCellsArgs;
                _command.OnCanExecuteChanged();
            }
            catch
            {
                
            }
            
        }
        /// <summary>
        /// Expects the DataGrid itself as its parameter. The command ends without any change for
        /// any other argument, when the first selected cell's column header is not a
        /// ParamInfoViewModel, or when the items source is not an ObservableCollection of
        /// BimElementDisplayModel. If no cell is selected, the index below throws and the outer
        /// catch ends the command silently.
        /// </summary>
        public void Execute(object obj)
        {
            try
            {
                if (!(obj is DataGrid dataGrid))
                    return;
                if (!(dataGrid.SelectedCells[0].Column.Header is ParamInfoViewModel piV))
                    return;
                var pi = piV.Pi;

                if (!(dataGrid.ItemsSource is ObservableCollection<BimElementDisplayModel> items))
                    return;
                if (items.IsEmpty())
                    return;
                
                // The candidates are the selected elements for which pi.IsValidForElement is true.
                // If that yields none, every grid row the parameter is valid for is used instead.
                // For example, when three selected rows all fail the check, all valid rows of the
                // grid are taken.
                var validItemsForParameter = _currentSelectedCellsArgs?.Elements?.FindAllExt(x=>pi.IsValidForElement(x.Value))?.ToList();
                if (validItemsForParameter.IsEmpty())
                    validItemsForParameter = items.FindAllExt(x=>pi.IsValidForElement(x.Value)).ToList();
                
                if(validItemsForParameter.IsEmpty())
                    return;

                
                // Reads one value per candidate, in candidate order; ShowValueChange uses the most
                // frequent of them as the dialog's starting value.
                var allCurrentValues = validItemsForParameter.Select(x => x.GetValue(pi)).ToList();

                // Cancelling the dialog leaves both the display models and the model elements
                // unchanged.
                if (!ShowValueChange(pi, allCurrentValues, out var newValue))
                    return;
                
                // This first pass updates only the display models. A candidate whose
                // SetParameterValue throws is collected here and then removed from the list, so
                // the second pass never writes it to the model.
                var rejectedItems = new List<BimElementDisplayModel>();
                foreach (var bimElementDisplayModel in validItemsForParameter)
                {
                    try
                    {
                        if (bimElementDisplayModel != null)
                        {
                            bimElementDisplayModel.SetParameterValue(pi,newValue);
                        }
                    }
                    catch
                    {
                        // element is not written to the model
                        rejectedItems.Add(bimElementDisplayModel);
                    }
                }
                validItemsForParameter.RemoveAll(rejectedItems.Contains);

                // The model write is scheduled only when at least one remaining candidate has a
                // backing element according to HasElement. Right after this block, the grid view
                // is refreshed in either case.
                if (validItemsForParameter.Any(x => x.Value.HasElement()))
                {
                    _taskExecutor.ExecuteWithExternalEvent(() =>
                    {
                        // The total is the number of candidates that survived the first pass, and
                        // it drives the percentage: the third of four writes reports
                        // SetPercentage(3, 4).
                        var total = validItemsForParameter.Count();
                        int done = 0;
                        int failed = 0;
                        _progressReportService?.Show("","");
                        // Id.Name becomes the transaction name, and the commit further down
                        // happens only when this call returned true.
                        var isTransaction = _docH.StartTransaction(Id.Name);

                        foreach (var bimElementDisplayModel in items)
                        {
                            try
                            {
                                BimElementDisplayModel? bimVm;
                                if (bimElementDisplayModel != null) 
                                    bimVm = (BimElementDisplayModel) bimElementDisplayModel;
                                else
                                    continue;

                                // Rows are walked in grid order and matched to candidates by Id.
                                // Rows that were never candidates, or that were rejected in the
                                // first pass, are skipped without counting.
                                if (validItemsForParameter.All(x => x.Id != bimVm.Id))
                                    continue;
                                done++;
                                _progressReportService?.SetPercentage(done,total);
                                if (_beforeSetAction != null)
                                {
                                    _beforeSetAction(bimVm.Value, pi, newValue);
                                }
                                if (_setAction == null)
                                {
                                    bimVm.SetElementValue(pi, newValue);       
                                }
                                else
                                {
                                    _setAction(bimVm.Value, pi, newValue);
                                }
                                _afterSetAction?.Invoke(bimVm.Value, pi, newValue);
                            }
                            catch
                            {
                                // An exception from any hook or from the write counts the element
                                // as failed, and the loop carries on with the next row. By then,
                                // done has already been incremented for that element.
                                failed++;
                            }
                        }

                        if (isTransaction)
                            _docH.CommitTransaction();
                        _progressReportService?.Reset();
                        _progressReportService?.ProgressMarque();
                        _progressReportService?.Hide();
                        // Failures are reported once, after the progress display is hidden, for
                        // example "1 of 4 elements could not be changed."
                        if (failed > 0)
                            MessageBox.Show($"{failed} of {total} elements could not be changed.", Id.Name);
                    });
                }
                ((CollectionView)dataGrid.Items).Refresh();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds and shows a modal dialog for the new value. It returns true only when the user
        /// confirms, and in that case newValue holds the chosen value.
        /// </summary>
        private bool ShowValueChange(GarveDex.BimCore.Models.Parameters.IParamInfo pi,List<object> allCurrentValues, out object? newValue)
        {
            newValue = null;
            // The most frequent current value becomes the preset. Ties go to the value that
            // appears first, because GroupBy keeps first-appearance order and OrderByDescending is
            // stable: for [5, 7, 5] the preset is 5, and for [7, 5] it is 7.
            var currentVal = allCurrentValues.GroupBy(x=>x).OrderByDescending(gr=>gr.Count()).FirstOrDefault()?.Key;
            
            GetValueComboboxWithTextViewModel<object,object?> dialogViewModel = null;
            IValueConverter converter = new EmptyConverter();
            // Enum parameters get a selection list built from their members, using the
            // descriptions as display text and preselecting the member equal to the preset. All
            // other parameters get a text field with an EmptyValidationRule, converted through
            // ParamInfoValueConverter.
            if (pi.IsEnum())
            {
                var eDefinition = pi as IEnumParamInfo;
                var enumList = new List<DisplayModel<object>>();
                foreach (var eDefinitionMember in eDefinition.Members)
                {
                    enumList.Add(eDefinitionMember.Value.ToDisplayModel(eDefinitionMember.Description));
                }
                var selectedItem = enumList.FindFirstExt(x => x.Value.Equals(currentVal));
                dialogViewModel = GetValueBySelection<object?>.Create(enumList, selectedItem);
            }
            else
            {
                dialogViewModel = GetValueByText<object>.Create(currentVal,new EmptyValidationRule());
                converter = new ParamInfoValueConverter(pi);
            }
            var dialog = (Window)GetValueComboboxWithText.Create(dialogViewModel,converter);
            dialog.Title = Id.Name + " - " + pi.NameSource;
            // ShowDialog returns null or false when the dialog is closed without confirming, and
            // both cases count as cancel.
            if (dialog.ShowDialog() != true)
                return false;
            // The source of the result must match the branch above: the selected item's value for
            // enums, and the text value otherwise.
            newValue = pi.IsEnum()?dialogViewModel.SelectedItem.Value:dialogViewModel.TextValue;
            return true;
        }

        /// <summary>
        /// The command is enabled only when the stored selection has a parameter in the
        /// IdentityData group, any parameter that is not read-only, and at least one element that
        /// is not linked. These checks are independent, so a read-only IdentityData column selected
        /// together with a writable column from another group also passes.
        /// </summary>
        public bool CanExecute(object obj)
        {
            if (_currentSelectedCellsArgs == null)
                return false;
            if (_currentSelectedCellsArgs.Parameters.IsNotEmpty())
            {
                if (_currentSelectedCellsArgs.Parameters.Any(pi=>pi.DisplayGroup == DisplayGroupType.IdentityData))
                {
                    if (_currentSelectedCellsArgs.Parameters.Any(pi=>!pi.IsReadOnly) && _currentSelectedCellsArgs.Elements.IsNotEmpty())
                    {
                        return _currentSelectedCellsArgs.Elements.Any(x => !x.Value.IsLinkedElement);
                    }
                }
            }
            return false;
        }

        public void Undo()
        {
        }
        

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }
    }
}
