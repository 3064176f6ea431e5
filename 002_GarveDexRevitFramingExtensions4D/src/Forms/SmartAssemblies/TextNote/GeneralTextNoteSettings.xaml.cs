namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.TextNote
{
    /// <summary>
    /// Interaction logic for GeneralTextNoteSettings.xaml
    /// </summary>
    public partial class GeneralTextNoteSettings
    {
        public GeneralTextNoteSettings()
        {
            InitializeComponent();
        }
    }
}
