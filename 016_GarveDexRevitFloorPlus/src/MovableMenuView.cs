using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// The movable (floating) menu of a view model: a small modeless window, a row of buttons for each group of its
    /// task actions. A button queues its command to run in Revit's API context while the command can run; closing
    /// the window disposes the view model, so that the menu can be shown again.
    /// </summary>
    internal class MovableMenuView : Window
    {
        public MovableMenuView(IMovableMenuViewMainVM viewModel, UIApplication uiApp)
        {
            var executor = new ActionExecutor(uiApp);
            Title = viewModel.Title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;
            var rows = new StackPanel();
            foreach (var group in viewModel.CreateTaskActions().GroupBy(t => t.Group))
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal };
                foreach (var task in group)
                {
                    var button = new Button { Content = task.Name, ToolTip = task.Tooltip?.Description, Margin = new Thickness(2) };
                    button.Click += (s, e) =>
                    {
                        if (task.CanExecute)
                        {
                            executor.Execute(() => task.Action(uiApp));
                        }
                    };
                    row.Children.Add(button);
                }
                rows.Children.Add(row);
            }
            Content = rows;
            Closed += (s, e) => (viewModel as IDisposable)?.Dispose();
        }
    }
}
