/*
 * Window whose constructor calls Preloader.Load before InitializeComponent builds its XAML-defined
 * content.
 */
using System.Windows;
using GarveDex.Wpf.Preload;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter;

public partial class FilterWindow : Window
{
    public FilterWindow()
    {
        Preloader.Load();

        InitializeComponent();
    }

}
