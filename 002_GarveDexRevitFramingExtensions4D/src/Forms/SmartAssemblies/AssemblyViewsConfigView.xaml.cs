namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// The assembly views tab of the shop drawing configuration window; its data context is the window's
    /// <see cref="Classes.WorkShop.Managers.ConfigManagerWithCommands"/>.
    /// </summary>
    public partial class AssemblyViewsConfigView
    {
        public AssemblyViewsConfigView()
        {
            InitializeComponent();
        }
    }
}
