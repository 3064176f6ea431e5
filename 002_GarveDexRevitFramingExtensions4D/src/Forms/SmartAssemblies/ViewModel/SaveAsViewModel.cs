/*
 * View model for a save-as dialog that lists configurations to be named. SaveCommand is enabled
 * only while every configuration either gets a new name or allows overwriting. SaveCommand sets
 * Result to "save" and CancelCommand sets it to "cancel", and both raise CloseEvent so the view
 * can close itself. Assigning ConfigurationNames hooks each item's changes, so the enabled state
 * is re-checked as the user edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CommonControls.UI.MessageBoxEx;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewModel
{
    public class SaveAsViewModel : ObservableObject, IClosableViewModel
    {
        private string _assemblyName;
        private string _category;
        private string _familyAndType;
        private string _mark;
        private List<ConfigurationNaming> _configurations;

        /// <summary>
        ///     The CTOR do initialization and assignment.
        /// </summary>
        public SaveAsViewModel()
        {
            InitializeCommands();
            InitializePropertyChanges();
            // Result stays "cancel" unless SaveCommand runs, so a dialog closed any other way
            // reads as cancelled.
            Result = "cancel";
        }

        public RelayCommand SaveCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public bool CanExecuteSaveCommand(object obj)
        {
            // String != is an ordinal, case-sensitive test, so "Wall" renamed to "wall" counts as
            // a new name. An empty list enables saving. The list must be assigned before this is
            // queried, because All throws on a null source.
            return ConfigurationNames.All(n => n.NewName != n.OldName || n.OverwriteExisting);
        }

        public void ExecuteSaveCommand(object obj)
        {
            Result = "save";
            CloseView();
        }

        public void ExecuteCancelCommand(object obj)
        {
            Result = "cancel";
            CloseView();
        }

        /**
         *  The Properties.
         */

        public string AssemblyName
        {
            // AssemblyName, Category, FamilyAndType and Mark raise no PropertyChanged, so they
            // should be set before the view binds them.
            get => _assemblyName;
            set => _assemblyName = value;
        }

        public string Category
        {
            get => _category;
            set => _category = value;
        }

        public string FamilyAndType
        {
            get => _familyAndType;
            set => _familyAndType = value;
        }

        public string Mark
        {
            get => _mark;
            set => _mark = value;
        }

        public List<ConfigurationNaming> ConfigurationNames
        {
            get => _configurations;
            set
            {
                _configurations = value;
                OnPropertyChanged(nameof(ConfigurationNames));
            }
        }

        public string Result { get; set; }

        /**
         * Implementing Interface IClosableViewModel
         *
         */
        public event Action CloseEvent;

        private void InitializeCommands()
        {
            SaveCommand = new RelayCommand(ExecuteSaveCommand, CanExecuteSaveCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        private void InitializePropertyChanges()
        {
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(ConfigurationNames))
                {
                    foreach (var n in ConfigurationNames)
                    {
                        n.PropertyChanged += (s, e) =>
                        {
                            // Only these two properties affect CanExecuteSaveCommand, so other
                            // item changes do not re-query it.
                            if (e.PropertyName == nameof(ConfigurationNaming.NewName) ||
                                e.PropertyName == nameof(ConfigurationNaming.OverwriteExisting))
                                SaveCommand.OnCanExecuteChanged();
                        };
                    }

                    // The command is re-queried once for the new list, because replacing the list
                    // can change the result without any item event.
                    SaveCommand.OnCanExecuteChanged();
                }
            };
        }

        private void CloseView()
        {
            CloseEvent?.Invoke();
        }
    }
}
