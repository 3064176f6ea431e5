/*
 * Holds the texts, confirmation state and parent window bounds that
 * ValidationActionSelectionDialog binds to and reads.
 */
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services
{
    public class ValidationActionSelectionDialogVM : BindableBase
    {
        public string DialogTitle { get; set; }

        public string HeaderText { get; set; }

        public string FirstColumnHeaderText { get; set; }

        public string SecondColumnHeaderText { get; set; }

        public string FirstColumnText { get; set; }

        public string SecondColumnText { get; set; }

        public string SubHeaderText { get; set; }

        public string ConfirmationText { get; set; }

        public string SecondaryActionText { get; set; }

        /// <summary>
        /// Set by the dialog's secondary button just before it closes.
        /// </summary>
        public bool IsSecondaryActionInvoked { get; set; }

        /// <summary>
        /// IsConfirmed is the one property routed through SetProperty; the others are plain
        /// auto-properties that raise no change notification themselves.
        /// </summary>
        private bool _isConfirmed;

        /// <summary>
        /// The confirmation box is ticked: OK is enabled only then.
        /// </summary>
        public bool IsConfirmed
        {
            get => _isConfirmed;
            set => SetProperty(ref _isConfirmed, value);
        }

        /// <summary>
        /// The four parent bounds are optional; the dialog centers on its parent only when every
        /// one has a value.
        /// </summary>
        public int? ParentWindowRight { get; set; }

        public int? ParentWindowLeft { get; set; }

        public int? ParentWindowBottom { get; set; }

        public int? ParentWindowTop { get; set; }
    }
}
