/*
 * Builds and shows a modal window for editing door or window configuration ranges for bearing and
 * non-bearing walls. Show loads the ranges for the opening type, builds a framing-configuration
 * combo box and one range panel per bearing type, and wires the combo box so each choice runs
 * SetFramingConfiguration and rebuilds what every range may name. RangesPanel builds each grid and
 * binds its New, Delete and Edit buttons to that panel's own ranges. The ranges are persisted only
 * when Save closes the dialog.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Autodesk.Revit.DB;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using Result = Autodesk.Revit.UI.Result;
using GarveDex.Common.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The door or window configurations by size range on their own (cDefaultDoorConfig, cDefaultWindowConfig): the
    /// ranges of bearing and of non-bearing walls (<see cref="OpeningConfigurationRanges"/>), each range naming one of
    /// the opening configurations of the framing configuration chosen at the top; New, Delete and Edit are the ranges'
    /// own commands. Save stores the ranges beside the framing configurations.
    /// </summary>
    public static class OpeningConfigurationRangesShower
    {
        public static Result Show(Document doc, WallOpeningType openingType, string title)
        {
            var ranges = OpeningConfigurationRanges.Get(openingType);
            var framingConfigurations = new ComboBox
            {
                ItemsSource = WallPlusConfigRepository.GetConfigurationsRepository()?.GetConfigBaseInfo(false),
                DisplayMemberPath = nameof(FrameConfigurationInfo.ConfigurationName), Margin = new Thickness(4)
            };
            var save = new Button { Content = FramingLocalizationUtils.GetString("globalCaptionSave"), IsDefault = true, Margin = new Thickness(4) };
            var panels = new UniformGrid { Rows = 2 };
            // Each panel gets a delegate rather than the chosen configuration, so Edit reads
            // whatever is chosen at the moment it is clicked.
            foreach (var bearingType in new[] { BearingType.Bearing, BearingType.NonBearing })
                panels.Children.Add(RangesPanel(doc, ranges.GetRanges(bearingType), bearingType, title, () => framingConfigurations.SelectedItem as FrameConfigurationInfo));
            framingConfigurations.SelectionChanged += (sender, args) =>
            {
                // Both bearing types take the same chosen framing configuration; a selection that
                // is not a FrameConfigurationInfo leaves the ranges as they were.
                if (framingConfigurations.SelectedItem is FrameConfigurationInfo configuration)
                    foreach (var bearingType in new[] { BearingType.Bearing, BearingType.NonBearing })
                        SetFramingConfiguration(ranges.GetRanges(bearingType), bearingType, openingType, configuration);
            };
            // This is set only after the handler is attached, so selecting the first configuration
            // fills the ranges' templates before the window opens.
            framingConfigurations.SelectedIndex = 0;
            DockPanel.SetDock(framingConfigurations, Dock.Top);
            DockPanel.SetDock(save, Dock.Bottom);
            // In the DockPanel the last child, the panels, fills the space left between the combo
            // box on top and Save at the bottom.
            var window = new Window
            {
                Title = title, Width = 700, Height = 600,
                Content = new DockPanel { Children = { framingConfigurations, save, panels } }
            };
            // Setting DialogResult closes the modal window and makes ShowDialog return true;
            // closing it any other way returns something other than true, so nothing is persisted.
            save.Click += (sender, args) => window.DialogResult = true;
            RevitOwnerWindowHandler.SetOwner(window);
            if (window.ShowDialog() != true)
                return Result.Cancelled;
            return ranges.Persist(openingType) ? Result.Succeeded : Result.Failed;
        }

        /// <summary>
        /// The ranges take the framing configuration: its opening configurations of the opening type, and None, are what
        /// each range may name.
        /// </summary>
        private static void SetFramingConfiguration(ConfigurationRanges ranges, BearingType bearingType, WallOpeningType openingType,
            FrameConfigurationInfo configuration)
        {
            // The ranges are given the opening type, the bearing type, the configuration type and
            // a data object naming the chosen configuration, all of which the template lookup
            // below depends on.
            ranges.OpeningType = openingType;
            ranges.BearingType = bearingType;
            ranges.CT = configuration.DefaultCommonFramingSettings.ConfigType;
            ranges.ConfData = new FrameConfigurationData(configuration.GUID, configuration.ConfigurationName, ranges.CT, bearingType, openingType);
            // The candidates are the dimensioning configurations of that framing configuration
            // under the current structural material, filtered to this opening type, turned into
            // GUID and name pairs, with the None entry added, and sorted by name.
            var templates = CobnfigurationFromToItem.GetAllDimensioningConfigsFull(ranges.ConfData, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                    GLOBAL_SETTINGS.GlobalBeamsCache, null, false)
                .Where(x => x.OpeningType == openingType).Select(x => new GuidAndName(x.GUID, x.ConfigurationName))
                .Append(CobnfigurationFromToItem.GetNoneConfig()).OrderBy(x => x.Name).ToList();
            foreach (var range in ranges.Ranges)
            {
                range.SetAllTemplates(templates);
                // Points each range at the candidate object with the same GUID, so its value is
                // one of the items its combo box lists; a range whose GUID matches no candidate
                // keeps its old value.
                range.ConfigurationGUID = templates.FirstOrDefault(x => x.GUID == range.ConfigurationGUID?.GUID) ?? range.ConfigurationGUID;
            }
            ranges.Refresh();
        }

        private static UIElement RangesPanel(Document doc, ConfigurationRanges ranges, BearingType bearingType, string title,
            System.Func<FrameConfigurationInfo> framingConfiguration)
        {
            // Each row's combo box takes its items from that row's own AllTemplates through this
            // style, because the column itself would offer one list to every row.
            var templatesStyle = new Style(typeof(ComboBox));
            templatesStyle.Setters.Add(new Setter(ItemsControl.ItemsSourceProperty, new Binding(nameof(CobnfigurationFromToItem.AllTemplates))));
            // With DataContext set to the ranges, the grid's items follow the Ranges property
            // through the binding below.
            var grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, DataContext = ranges };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ConfigurationRanges.Ranges)));
            // Each click is written straight to the item instead of waiting for the cell to leave
            // edit mode.
            grid.Columns.Add(new DataGridCheckBoxColumn { Binding = new Binding(nameof(CobnfigurationFromToItem.IsSelected)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } });
            grid.Columns.Add(new DataGridTextColumn { Header = FramingLocalizationUtils.GetString("globalCaptionFrom"), Binding = new Binding(nameof(CobnfigurationFromToItem.From)) });
            grid.Columns.Add(new DataGridTextColumn { Header = FramingLocalizationUtils.GetString("globalCaptionTo"), Binding = new Binding(nameof(CobnfigurationFromToItem.To)) });
            grid.Columns.Add(new DataGridComboBoxColumn
            {
                Header = FramingLocalizationUtils.GetString("globalCaptionConfigurationName"), DisplayMemberPath = nameof(GuidAndName.Name),
                SelectedItemBinding = new Binding(nameof(CobnfigurationFromToItem.ConfigurationGUID)), ElementStyle = templatesStyle, EditingElementStyle = templatesStyle
            });
            grid.Columns.Add(new DataGridCheckBoxColumn
            {
                Header = FramingLocalizationUtils.GetString("globalCaptionLinkWithConfiguration"), Visibility = ranges.IsLinkWithConfigurationVisibility,
                Binding = new Binding(nameof(CobnfigurationFromToItem.IsLinkWithConfiguration)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }
            });
            var caption = FramingLocalizationUtils.GetString(bearingType == BearingType.Bearing ? "globalCaptionBearingWalls" : "globalCaptionNonBearingWalls");
            var edit = new Button { Content = FramingLocalizationUtils.GetString("globalCaptionEdit"), Margin = new Thickness(4) };
            // The configuration name and object come from the delegate at click time, so they
            // match the combo box at that moment; the command receives these eight values in this
            // order.
            edit.Click += (sender, args) => ranges.EditConfiguration.Execute(new object[]
            {
                doc, GLOBAL_STATE.GetCurrentStructuralMaterialType(), title, caption, bearingType.ToString(), ranges.CT.ToString(),
                framingConfiguration()?.ConfigurationName, framingConfiguration()
            });
            // New receives the document and the bearing type's name; Delete gets no parameter.
            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Children =
                {
                    new Button { Content = FramingLocalizationUtils.GetString("globalCaptionNew"), Command = ranges.New, CommandParameter = new object[] { doc, bearingType.ToString() }, Margin = new Thickness(4) },
                    new Button { Content = FramingLocalizationUtils.GetString("globalCaptionDelete"), Command = ranges.Delete, Margin = new Thickness(4) },
                    edit
                }
            };
            // The buttons are docked at the bottom and added before the grid, so the grid, as the
            // last child, fills the rest of the panel.
            DockPanel.SetDock(buttons, Dock.Bottom);
            return new GroupBox { Header = caption, Content = new DockPanel { Children = { buttons, grid } } };
        }
    }
}
