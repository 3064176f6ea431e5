/*
 * Holds one Visibility value per numbering-part option, such as split, take member, letters, start
 * number, units, prefix, suffix and line break. Bound controls show or hide those inputs through
 * these values. Every setter goes through SetProperty from the base class, so bindings update when
 * a value changes.
 */
using System.Windows;

using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.Interfaces;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.UI.ViewModels {

    public class QrBarcodeVisibilitySettings : BindableBase, IVisibilitySettings {

        /// <summary>
        /// Visibility.Visible is the enum value 0, so every option starts visible until a setter
        /// changes it.
        /// </summary>
        private Visibility _splitByVisible;
        private Visibility _takeMemberVisible;
        private Visibility _takeSymbolsVisible ;
        private Visibility _removeSymbolsVisible;
        private Visibility _lettersVisible ;
        private Visibility _startNrVisible ;
        private Visibility _unitsVisible;
        private Visibility _prefixVisible ;
        private Visibility _suffixVisible ;
        private Visibility _lineBreakVisible ;

        /// <summary>
        /// SetProperty writes the field by reference and raises notification for this property.
        /// </summary>
        public Visibility SplitByVisible {
            get => _splitByVisible;
            set => SetProperty(ref _splitByVisible, value);
        }

        public Visibility TakeMemberVisible {
            get => _takeMemberVisible;
            set => SetProperty(ref _takeMemberVisible, value);
        }

        public Visibility TakeSymbolsVisible {
            get => _takeSymbolsVisible;
            set => SetProperty(ref _takeSymbolsVisible, value);
        }

        public Visibility RemoveSymbolsVisible {
            get => _removeSymbolsVisible;
            set => SetProperty(ref _removeSymbolsVisible, value);
        }

        public Visibility LettersVisible {
            get => _lettersVisible;
            set => SetProperty(ref _lettersVisible, value);
        }

        public Visibility StartNrVisible {
            get => _startNrVisible;
            set => SetProperty(ref _startNrVisible, value);
        }

        /// <summary>
        /// The getter and setter follow the same pattern as the other properties.
        /// </summary>
        public Visibility UnitsVisible {
            get => _unitsVisible ;
            set => SetProperty(ref _unitsVisible, value);
        }

        public Visibility PrefixVisible {
            get => _prefixVisible;
            set => SetProperty(ref _prefixVisible, value);
        }

        public Visibility SuffixVisible {
            get => _suffixVisible;
            set => SetProperty(ref _suffixVisible, value);
        }

        /// <summary>
        /// Follows the same pattern as the other properties.
        /// </summary>
        public Visibility LineBreakVisible {
            get => _lineBreakVisible;
            set => SetProperty(ref _lineBreakVisible, value);
        }

    }

}
