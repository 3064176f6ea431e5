/*
 * Code-behind for a XAML resource dictionary; its empty constructor adds no behavior and does not
 * call InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for SmartAssemblesToSmartDimensionsTemplates.xaml
    /// </summary>
    public partial class SmartAssemblesToSmartDimensionsTemplates : ResourceDictionary
    {
        public SmartAssemblesToSmartDimensionsTemplates()
        {

        }
    }
}
