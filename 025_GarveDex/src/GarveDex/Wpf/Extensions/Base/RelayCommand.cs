using System;

namespace GarveDex.Wpf.Extensions.Base
{
    /// <summary>
    /// The command of the view models: the relay command of the smart assemblies UI, under the name the libraries use.
    /// </summary>
    public class RelayCommand : Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI.RelayCommand
    {
        public RelayCommand(Action<object> execute) : base(execute)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute) : base(execute, canExecute)
        {
        }
    }

    /// <summary>
    /// A relay command whose parameter is of type T.
    /// </summary>
    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action<T> execute) : base(parameter => execute((T)parameter))
        {
        }
    }
}
