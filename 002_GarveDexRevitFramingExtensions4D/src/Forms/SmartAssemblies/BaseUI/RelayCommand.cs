using System;
using System.Windows.Input;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

/// <summary>
/// This class follows ICommand interface and it allows us to bind Buttons from our XAML with with Methods in our View Model classes.
/// </summary>
public class RelayCommand : ICommand
{
  private readonly Predicate<object> _canExecute;
  private readonly Action<object> _execute;
  public event EventHandler CanExecuteChanged;

  /// <summary>
  /// Without a predicate, the command can always execute.
  /// </summary>
  public RelayCommand(Action<object> execute) : this(execute, _ => true)
  {
  }

  /// <summary>
  /// A null execute or canExecute is not rejected here. It throws NullReferenceException later,
  /// when Execute or CanExecute runs.
  /// </summary>
  public RelayCommand(Action<object> execute, Predicate<object> canExecute)
  {
    _execute = execute;
    _canExecute = canExecute;
  }
  /// <summary>
  /// It is inherited from ICommand category class which defines our CanExecute(object)
  /// </summary>
  public bool CanExecute(object parameter)
  {
    return _canExecute(parameter);
  }
  /// <summary>
  /// It is inherited from ICommand category class which defines our Execute(Object)
  /// </summary>
  public void Execute(object parameter)
  {
    _execute(parameter);
  }
  /// <summary>
  /// Executes whenever the status of our CanExecute changes. It raises the CanExecuteChanged event.
  /// </summary>
  public void OnCanExecuteChanged()
  {
    CanExecuteChanged?.Invoke(this, new EventArgs());
  }
}
