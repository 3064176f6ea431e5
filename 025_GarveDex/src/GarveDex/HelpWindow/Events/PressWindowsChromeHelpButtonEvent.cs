using System.Windows;
using Prism.Events;

namespace GarveDex.HelpWindow.Events
{
    /// <summary>
    /// Published on the global event aggregator when the help button in a window's title bar is pressed.
    /// </summary>
    public class PressWindowsChromeHelpButtonEvent : PubSubEvent<PressWindowsChromeHelpButtonPayload>
    {
    }

    public class PressWindowsChromeHelpButtonPayload
    {
        public PressWindowsChromeHelpButtonPayload(Window window)
        {
            Window = window;
        }

        public Window Window { get; }
    }
}
