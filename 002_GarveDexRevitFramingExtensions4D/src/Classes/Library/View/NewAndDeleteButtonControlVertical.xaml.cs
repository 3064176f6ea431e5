namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for NewAndDeleteButtonControlVertical.xaml.
    /// </summary>
    public partial class NewAndDeleteButtonControlVertical : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewAndDeleteButtonControlVertical"/> class.
        /// </summary>
        public NewAndDeleteButtonControlVertical()
        {
            this.InitializeComponent();
        }
    }
}
