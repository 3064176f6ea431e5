using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.UI;
using GarveDex.Revit.MenuBuilder.Sections;

namespace GarveDex.Revit.MenuBuilder
{
    /// <summary>
    /// A button that drops down commands (a split button runs the one last chosen).
    /// </summary>
    public class DropDownButton
    {
        public DropDownButton(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public Image LargeImage { get; set; }
        public Image SmallImage { get; set; }
        public bool IsSplit { get; set; }
        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
        public bool UseSmallImagesForChildItems { get; set; }

        /// <summary>
        /// The commands in their order; a <see cref="Separator"/> draws a line between them.
        /// </summary>
        public List<Ribbon.IMenuItem> Items { get; set; } = new List<Ribbon.IMenuItem>();

        /// <summary>
        /// The pulldown (or split) button created on the ribbon; null until it is built.
        /// </summary>
        public PulldownButton CreatedButton { get; private set; }

        internal PulldownButtonData CreateButtonData()
        {
            var data = IsSplit ? new SplitButtonData(Name, Text) : new PulldownButtonData(Name, Text);
            data.ToolTip = ToolTip;
            ButtonImages.Set(data, LargeImage, SmallImage);
            return data;
        }

        /// <summary>
        /// Adds the button with its commands to <paramref name="panel"/>.
        /// </summary>
        public PulldownButton AddTo(RibbonPanel panel)
        {
            Created((PulldownButton)panel.AddItem(CreateButtonData()));
            return CreatedButton;
        }

        internal void Created(PulldownButton button)
        {
            CreatedButton = button;
            if (button is SplitButton split)
            {
                split.IsSynchronizedWithCurrentItem = IsSynchronizedWithCurrentItem;
            }
            foreach (var item in Items)
            {
                if (item is Command command)
                {
                    command.Created(button.AddPushButton(command.CreateButtonData(UseSmallImagesForChildItems)));
                }
                else
                {
                    button.AddSeparator();
                }
            }
        }
    }
}
