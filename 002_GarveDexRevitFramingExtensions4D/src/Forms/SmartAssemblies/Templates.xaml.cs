using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for Templates.xaml
    /// </summary>
    public partial class AA : ResourceDictionary
    {
        public AA()
        {

        }
    }
}
