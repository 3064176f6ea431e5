using System.Collections.Generic;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// The missing types of one configuration (the type, where the configuration window shows it), with buttons to
    /// load their families from the library, build them, or check again.
    /// </summary>
    public partial class FramingMissingTypesReport : Window
    {
        public FramingMissingTypesReport(string configurationName, List<AssemblyErrorLogItemFraming> logItems)
        {
            InitializeComponent();
            Title = configurationName;
            ListView.ItemsSource = logItems;
        }
    }
}
