/*
 * Code-behind for a XAML-defined partial class whose constructor only loads its markup through
 * InitializeComponent.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.TextNote
{
    /// <summary>
    /// Interaction logic for AvailableToSelectedWithSuffix.xaml
    /// </summary>
    public partial class AvailableToSelectedWithSuffix
    {
        public AvailableToSelectedWithSuffix()
        {
            InitializeComponent();
        }
    }
}
