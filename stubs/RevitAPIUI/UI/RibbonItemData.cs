// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    /// <summary>What an add-in hands a panel to create an item.</summary>
    /// <remarks>Images are kept in fields of type object, so the types load where WPF is missing (Mono).</remarks>
    public abstract class RibbonItemData
    {
        internal object ToolTipImageValue, ImageValue, LargeImageValue;

        protected RibbonItemData(string name) { Name = name; }

        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get => (ImageSource)ToolTipImageValue; set => ToolTipImageValue = value; }
        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) { ContextualHelp = contextualHelp; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }

        public ImageSource Image { get => (ImageSource)ImageValue; set => ImageValue = value; }
        public ImageSource LargeImage { get => (ImageSource)LargeImageValue; set => LargeImageValue = value; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        /// <summary>
        /// Revit's PushButtonData also has AvailabilityClassName, which names an
        /// IExternalCommandAvailability class that decides when the button is greyed out; this stub
        /// has no such property, so no availability class can be given.
        /// </summary>
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class ToggleButtonData : PushButtonData
    {
        public ToggleButtonData(string name, string text, string assemblyName, string className) : base(name, text, assemblyName, className) { }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public class SplitButtonData : PulldownButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public class ComboBoxData : RibbonItemData
    {
        public ComboBoxData(string name) : base(name) { }
    }

    public class ComboBoxMemberData : ButtonData
    {
        public ComboBoxMemberData(string name, string text) : base(name, text) { }
    }

    public class TextBoxData : RibbonItemData
    {
        public TextBoxData(string name) : base(name) { }
    }

    public enum ContextualHelpType { None, ContextId, Url, ChmFile }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }
}
