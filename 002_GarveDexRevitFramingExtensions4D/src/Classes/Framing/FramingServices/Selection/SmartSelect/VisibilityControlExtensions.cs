/*
 * Fluent extension methods that customise a QuickHideTreeWindow before it is shown.
 * InjectCustomRepositoryPath points the window's configurations at a tool-settings folder. It also
 * supplies a routine that fills a given destination by copying library configurations into it.
 * InjectAdditionalUiControls adds a reset button and a hidden-categories panel to the main grid,
 * once per grid. Both are bound to one view model, which is re-informed whenever the main view's
 * data context changes. Both methods return the window so they can be chained as in
 * VisibilityControl.Show.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.SmartSelect
{
    using GarveDex.BimTreeCore.UI.QuickHide.Windows;
    using GarveDex.Repository;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.VisibilityControl.Model;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.VisibilityControl.View;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
    using GarveDex.Utilities;
    using GarveDex.Utilities.AppDomainUtils;
    using GarveDex.Wpf.Styles;
    using GarveDex.Wpf.Styles.CustomTemplates.IconButtons;
    using GarveDex.Wpf.Styles.CustomTemplates.LayoutTemplate;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using ConfigurationRepositoryPathUtils = GarveDex.Revit.FramingExtensions4D.Classes.Utils.ConfigurationRepositoryPathUtils;

    public static class VisibilityControlExtensions
    {
        public static QuickHideTreeWindow InjectCustomRepositoryPath(
            this QuickHideTreeWindow window)
        {
            window.RepositoryOptions = new RepositoryPathAndLoadFromLibraryFunc()
            {
                RepositoryPath = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Tool Settings", "Visibility Control"),
                LoadFromLibrary = (destination) =>
                {
                    // Copies the library's Visibility Configurations folder and its subfolders
                    // into whatever destination the window passes in; the true argument is handed
                    // straight to the copy helper.
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(
                        Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Visibility Configurations"), 
                        destination, true);
                },
                SaveButtonVisibility = Visibility.Visible
            };

            return window;
        }

        public static QuickHideTreeWindow InjectAdditionalUiControls(
            this QuickHideTreeWindow window)
        {
            var grid = window.QuickHideMainView.MainGrid;

            // A HidenCategories child means an earlier call already injected the controls, so the
            // method returns without adding a second button and panel.
            foreach (object child in grid.Children)
            {
                if (child is HidenCategories)
                {
                    return window;
                }
            }

            var button = new IconButtonBig
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = Theme.GetResource(ThemeResourceKey.GreenBamLEDMargin),
                ToolTip = Ac.Mui.Localization.GetString("buttonResetTemporaryHidden", "Reset Temporary Hidden"),
            };

            var image = new Image();

            var clearTempHide = new BitmapImage(new Uri(@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component/Resources/ClearTempHide.png"));

            image.Source = clearTempHide;

            button.Content = image;

            Grid.SetRow(button, 0);

            Grid.SetColumn(button, 3);

            grid.Children.Add(button);

            // The count is taken before any rows are added, so the spacing row gets index rowCount
            // and the auto-height row gets rowCount + 1, where the panel is placed. Example: with
            // 4 existing rows, spacing is row 4 and the panel sits in row 5.
            var rowCount = grid.RowDefinitions.Count;

            var layoutTemplate = new SpacingRow();

            grid.RowDefinitions.Add(layoutTemplate);

            var goupMainRow = new RowDefinition
            {
                Height = GridLength.Auto,
            };

            grid.RowDefinitions.Add(goupMainRow);

            var hidenCategoriesControl = new HidenCategories()
            {
                MaxHeight = 180
            };

            Grid.SetRow(hidenCategoriesControl, rowCount + 1);
            Grid.SetColumn(hidenCategoriesControl, 0);
            // Spanning every column gives the panel the full grid width regardless of how many
            // columns the view defines.
            Grid.SetColumnSpan(hidenCategoriesControl, grid.ColumnDefinitions.Count);

            grid.Children.Add(hidenCategoriesControl);

            var vm = VisibilityControlHiddenCategoriesViewModel.Create();

            hidenCategoriesControl.DataContext = vm;

            var commandBound = new CommandBinding(vm.ResetTemporaryHiddenCommand, (_, _) => {
                vm.ResetTemporaryHidden();
            });

            // Binds the button's Command to the view model's ResetTemporaryHiddenCommand with vm
            // as explicit source, so it does not depend on the button's own DataContext.
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding("ResetTemporaryHiddenCommand")
            {
                Source= vm
            });



            // On each new main data context the panel's context is cleared and reassigned, which
            // forces its bindings to re-evaluate. The view model then receives the new main model,
            // which is null if the context is not a QuickHideRepresenterModel because of the as
            // cast.
            window.QuickHideMainView.DataContextChanged +=
                (_, _) => 
                {
                    // reinit of WindowGroup needed
                    hidenCategoriesControl.DataContext = null;
                    hidenCategoriesControl.DataContext = vm;

                    vm.OnMainModelChanged(window.QuickHideMainView.DataContext as BimTreeCore.ViewModels.BIM.QuickHideRepresenterModel);
                };

            return window;
        }
    }
}
