// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum RibbonItemType { PushButton, PulldownButton, SplitButton, ToggleButton, ComboBox, ComboBoxMember, TextBox }

    /// <summary>An item an add-in created on a panel; it keeps what it was given, so the host can list it.</summary>
    /// <remarks>Images are kept in fields of type object, so the types load where WPF is missing (Mono).</remarks>
    public abstract class RibbonItem
    {
        ContextualHelp _contextualHelp;
        object _toolTipImage;

        internal RibbonItem(RibbonItemData data, RibbonItemType itemType)
        {
            Name = data.Name;
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            _toolTipImage = data.ToolTipImageValue;
            _contextualHelp = data.ContextualHelp;
            ItemType = itemType;
        }

        public string Name { get; }
        public RibbonItemType ItemType { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get => (ImageSource)_toolTipImage; set => _toolTipImage = value; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        public ContextualHelp GetContextualHelp() => _contextualHelp;
        public void SetContextualHelp(ContextualHelp contextualHelp) { _contextualHelp = contextualHelp; }
    }

    public abstract class RibbonButton : RibbonItem
    {
        object _image, _largeImage;

        internal RibbonButton(ButtonData data, RibbonItemType itemType) : base(data, itemType)
        {
            _image = data.ImageValue;
            _largeImage = data.LargeImageValue;
        }

        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }
        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data, RibbonItemType itemType = RibbonItemType.PushButton) : base(data, itemType)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class ToggleButton : PushButton
    {
        internal ToggleButton(ToggleButtonData data) : base(data, RibbonItemType.ToggleButton) { }
    }

    /// <summary>A button that drops down push buttons.</summary>
    public class PulldownButton : RibbonButton
    {
        readonly List<PushButton> _items = new List<PushButton>();

        internal PulldownButton(PulldownButtonData data, RibbonItemType itemType = RibbonItemType.PulldownButton) : base(data, itemType) { }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = buttonData is ToggleButtonData toggle ? new ToggleButton(toggle) : new PushButton(buttonData);
            _items.Add(button);
            return button;
        }

        public IList<PushButton> AddPushButton(IList<PushButtonData> buttonsData)
        {
            var buttons = new List<PushButton>();
            foreach (var data in buttonsData)
                buttons.Add(AddPushButton(data));
            return buttons;
        }

        /// <summary>A line between buttons: nothing to list.</summary>
        public void AddSeparator() { }

        public IList<PushButton> GetItems() => new List<PushButton>(_items);
    }

    /// <summary>A pulldown whose face runs the button last chosen.</summary>
    public class SplitButton : PulldownButton
    {
        /// <summary>
        /// Revit's SplitButton also has a CurrentButton property, which says which member shows on
        /// its face and can be set; this stub keeps no current member.
        /// </summary>
        internal SplitButton(SplitButtonData data) : base(data, RibbonItemType.SplitButton) { }

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
    }

    public class ComboBoxMember : RibbonButton
    {
        internal ComboBoxMember(ComboBoxMemberData data) : base(data, RibbonItemType.ComboBoxMember) { }
    }

    /// <summary>
    /// Members are only listed here. Revit's ComboBox also has a Current member, which the user's
    /// choice sets, and raises CurrentChanged; this stub stores no choice and raises nothing.
    /// </summary>
    public class ComboBox : RibbonItem
    {
        readonly List<ComboBoxMember> _items = new List<ComboBoxMember>();

        internal ComboBox(ComboBoxData data) : base(data, RibbonItemType.ComboBox) { }

        public ComboBoxMember AddItem(ComboBoxMemberData memberData)
        {
            var member = new ComboBoxMember(memberData);
            _items.Add(member);
            return member;
        }

        public IList<ComboBoxMember> GetItems() => new List<ComboBoxMember>(_items);
    }

    /// <summary>
    /// Only the data common to all items is kept here. Revit's TextBox also holds the Value the
    /// user types and raises EnterPressed, which this stub neither stores nor raises.
    /// </summary>
    public class TextBox : RibbonItem
    {
        internal TextBox(TextBoxData data) : base(data, RibbonItemType.TextBox) { }
    }
}
