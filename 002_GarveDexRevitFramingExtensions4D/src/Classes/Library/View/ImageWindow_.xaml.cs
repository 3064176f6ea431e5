/*
 * Window whose height is capped once its content is first rendered, with a cancel handler that
 * closes it.
 */
using System;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for ImageWindow.xaml
    /// </summary>
    public partial class ImageWindow : Window
    {
        public ImageWindow()
        {
            Wpf.Preload.Preloader.Load();

            InitializeComponent();

            ContentRendered += OnContentRendered;
        }
        private void OnContentRendered(object sender, EventArgs e)
        {
            // Turns off automatic sizing before capping so the explicit height holds; for example,
            // content 1200 units tall ends at 800, and 600 stays 600.
            SizeToContent = SizeToContent.Manual;

            if (Height > 800)
            {
                Height = 800;
            }
        }


        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
