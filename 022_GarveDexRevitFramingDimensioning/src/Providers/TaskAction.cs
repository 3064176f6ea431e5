using System;
using Autodesk.Revit.UI;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// A button of a movable (floating) menu: the command it runs through an executor, its caption, the group it
    /// shows in, its tooltip and image.
    /// </summary>
    public class TaskAction
    {
        public TaskAction(Action<UIApplication> action, string name, string group, CustomTooltip tooltip, string imagePath = "", string imageSize = "")
        {
            Action = action;
            Name = name;
            Group = group;
            Tooltip = tooltip;
            ImagePath = imagePath;
            ImageSize = imageSize;
        }

        public Action<UIApplication> Action { get; }

        public string Name { get; }

        public string Group { get; }

        public CustomTooltip Tooltip { get; }

        public string ImagePath { get; }

        public string ImageSize { get; }

        /// <summary>
        /// False while the command can't run in the active view; the menu disables its button.
        /// </summary>
        public bool CanExecute { get; set; } = true;
    }
}
