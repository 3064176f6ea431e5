/*
 * Carries the confirmation dialog's title and text, and the parent window's four edges, which the
 * dialog centres on only when all are set.
 */
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Services
{
    public class ValidationActionConfirmationDialogVM : BindableBase
    {
        public string DialogTitle { get; set; }

        public string Text { get; set; }

        public int? ParentWindowRight { get; set; }

        public int? ParentWindowLeft { get; set; }

        public int? ParentWindowBottom { get; set; }

        public int? ParentWindowTop { get; set; }
    }
}
