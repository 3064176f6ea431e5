/*
 * Loads XAML resource dictionaries from the FramingExtensions4D assembly by pack URI and merges
 * them into a TreeConfigMainWindow. This lets the tree configuration window find combo box styles,
 * header templates and per-feature tab templates. SetTemplateDictionaries merges ten dictionaries
 * for the general configuration tree, while SetTrussNumberingTemplateDictionaries merges only the
 * truss member mark templates. Neither method checks what is already merged, so calling one twice
 * adds the same dictionaries again.
 */
using System;
using GarveDex.CommonControls.UI.TreeConfiguration;
using System.Windows;


/// <summary>
    /// Helper which add dictionaries to treeconfig usercontrol
    /// </summary>
public static class TreeConfigWindowHelper
{
    /// <summary>
    /// Method which set merger dictionnaries
    /// </summary>
    /// <param name="window"></param>
    public static void SetTemplateDictionaries(TreeConfigMainWindow window)
    {
        // Assigning Source loads and parses the XAML at once, so a wrong path or invalid markup
        // throws here. Because every load happens before the first Add, such a failure leaves the
        // window's resources unchanged.
        ResourceDictionary dictComboBox = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\Dictionaries\ComboBox.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary dictHeaderTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\Dictionaries\HeaderTemplates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary componentTemplatesDictionary = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\SmartAssemblies\Templates.xaml", UriKind.RelativeOrAbsolute) };
        ResourceDictionary componentConfigTemplatesDictionary = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\SmartAssemblies\ConfigTemplates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary partConfigTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\View\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary customJoinTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Classes\Joins\CustomFramingJoins\ViewModel\CustomJoinVmTabTemplates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary hipValleyTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Classes\Roof\HipValley\HipValleyConfigVmTabTemplates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary framingDimensioning = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\FramingDimensioning\UI\Resources\TemplateResources\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };


        ResourceDictionary markingConfigTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Classes\CNC\MarkingConfig\Templates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary numberingSetupTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Classes\Mark\NumberingSetup\View\NumberingSetupTabTemplates.xaml", UriKind.RelativeOrAbsolute) };

        ResourceDictionary trussMarkTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\TrussRT\TrussMemberMark\View\TrussMemberMarkTabTemplates.xaml", UriKind.RelativeOrAbsolute) };



        // WPF searches merged dictionaries from the last added to the first, so on a duplicate key
        // the later entry wins. For example, a key defined in both ComboBox.xaml and
        // NumberingSetupTabTemplates.xaml resolves to the numbering setup version.
        window.Resources.MergedDictionaries.Add(dictComboBox);
        window.Resources.MergedDictionaries.Add(dictHeaderTemplates);

        // The feature tab templates come after the shared combo box and header dictionaries, so
        // they override any keys they share with those.
        window.Resources.MergedDictionaries.Add(componentTemplatesDictionary);
        window.Resources.MergedDictionaries.Add(componentConfigTemplatesDictionary);
        window.Resources.MergedDictionaries.Add(partConfigTemplates);
        window.Resources.MergedDictionaries.Add(customJoinTemplates);
        window.Resources.MergedDictionaries.Add(hipValleyTemplates);

        window.Resources.MergedDictionaries.Add(framingDimensioning);

        window.Resources.MergedDictionaries.Add(markingConfigTemplates);
        window.Resources.MergedDictionaries.Add(numberingSetupTemplates);


    }
    /// <summary>
    /// Adds just the truss member mark tab templates; if called after SetTemplateDictionaries, its
    /// keys take precedence over earlier ones of the same name.
    /// </summary>
    public static void SetTrussNumberingTemplateDictionaries(TreeConfigMainWindow window)
    {
        // A failure loading this dictionary throws before the window is touched.
        var trussMarkTemplates = new ResourceDictionary
        { Source = new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\TrussRT\TrussMemberMark\View\TrussMemberMarkTabTemplates.xaml", UriKind.RelativeOrAbsolute) };

        
        window.Resources.MergedDictionaries.Add(trussMarkTemplates);
    }
}
