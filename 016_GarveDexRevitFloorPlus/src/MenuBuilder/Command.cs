/*
 * Holds the settings of one ribbon push button until the menu is built. The builder first calls
 * CreateButtonData to get the PushButtonData it adds to a panel, a stack or a drop-down. It then
 * passes the PushButton that comes back to Created, which keeps it in CreatedButton and applies
 * Enabled, so Enabled has no effect before that second call.
 */
using System.Drawing;
using Autodesk.Revit.UI;
using GarveDex.Revit.MenuBuilder.Ribbon;

namespace GarveDex.Revit.MenuBuilder
{
    /// <summary>
    /// A push button that runs the external command <see cref="ClassName"/> of <see cref="AssemblyPath"/>.
    /// </summary>
    public class Command : IMenuItem
    {
        public Command(string name, string text, string assemblyPath, string className)
        {
            Name = name;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
        }

        /// <summary>
        /// Chains to the four-argument constructor and adds only the large image, so SmallImage
        /// stays null.
        /// </summary>
        public Command(string name, string text, string assemblyPath, string className, Bitmap largeImage)
            : this(name, text, assemblyPath, className)
        {
            LargeImage = largeImage;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public string AssemblyPath { get; set; }
        public string ClassName { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public Image LargeImage { get; set; }
        public Image SmallImage { get; set; }
        public string HelpUrl { get; set; }
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// The button created on the ribbon; null until the menu is built.
        /// </summary>
        public PushButton CreatedButton { get; internal set; }

        internal PushButtonData CreateButtonData(bool smallImageOnly)
        {
            var data = new PushButtonData(Name, Text, AssemblyPath, ClassName) { ToolTip = ToolTip, LongDescription = LongDescription };
            // Contextual help is set only when a HelpUrl is given, so a null or empty link leaves
            // the button without one.
            if (!string.IsNullOrEmpty(HelpUrl))
            {
                data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, HelpUrl));
            }
            // With smallImageOnly true the small image fills both slots, so a drop-down child
            // using small images shows its small image even where a large one is expected; a null
            // image leaves its slot empty.
            ButtonImages.Set(data, smallImageOnly ? SmallImage : LargeImage, SmallImage);
            return data;
        }

        internal void Created(PushButton button)
        {
            CreatedButton = button;
            button.Enabled = Enabled;
        }
    }
}
