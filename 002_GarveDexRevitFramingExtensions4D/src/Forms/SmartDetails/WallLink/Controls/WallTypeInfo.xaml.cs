/*
 * Code-behind for a WPF user control. It sets the static culture of the SmartDetailsWallLink
 * resources to en-US before InitializeComponent, so strings resolved while the XAML loads come out
 * in English.
 */
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Resources.ML;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Controls
{
    /// <summary>
    /// Interaction logic for WallTypeInfo.xaml
    /// </summary>
    public partial class WallTypeInfo : UserControl
    {
        public WallTypeInfo()
        {
            SmartDetailsWallLink.Culture = new CultureInfo("en-US");
            InitializeComponent();
        }


     
    }
}
