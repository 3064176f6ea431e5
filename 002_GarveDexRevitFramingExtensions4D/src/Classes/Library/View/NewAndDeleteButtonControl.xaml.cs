namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for NewAndDeleteButtonControl.xaml.
    /// </summary>
    public partial class NewAndDeleteButtonControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewAndDeleteButtonControl"/> class.
        /// </summary>
        public NewAndDeleteButtonControl()
        {
            this.InitializeComponent();
        }
    }
}
