/*
 * Builds Revit ribbon commands from command class types and ties window lifetimes to Revit events.
 * CommandFactory names each command by the class's full name and points it at the one assembly
 * path given at construction. It takes the caption and tooltips from a localization lookup keyed
 * by the class's short name. Static helpers copy a created button into PushButtonData and spread
 * contextual help over pulldown items. ModlessWindowDocumentChangingHelper closes a modeless
 * window when a document closes or a view of another document becomes active, and it unhooks its
 * handlers once the window closes.
 */
using System;
using System.Drawing;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using GarveDex.Revit.MenuBuilder;
using Command = GarveDex.Revit.MenuBuilder.Command;
using Window = System.Windows.Window;

namespace GarveDex.Revit.FramingExtensions4D.UI {
    public class CommandFactory {
        private readonly string _assemblyPath;
        /// <summary>
        /// Optional lookup; when null, GetLocalizedString falls back to the application's
        /// localization.
        /// </summary>
        private Func<string, string> _getLocalizedString;
        public CommandFactory(string assemblyPath, Func<string, string> getLocalizedString) {
            _assemblyPath = assemblyPath;
            _getLocalizedString = getLocalizedString;
        }

        /// <summary>
        /// The caption is the prefix plus the localized short class name: prefix "1. " and type
        /// FooCommand give "1. " followed by the lookup of "FooCommand". No large image is set.
        /// </summary>
        public Command CreateCommand(Type commandClassType, string namePreffix = "") {
            var cmd = CreateCommandInner(commandClassType, namePreffix + GetLocalizedString(commandClassType.Name));
            SetTooltipData(cmd, commandClassType.Name);
            return cmd;
        }

        public Command CreateCommand(Type commandClassType, Bitmap largeImage) {
            var cmd = CreateCommand(commandClassType.FullName, GetLocalizedString(commandClassType.Name), _assemblyPath, commandClassType.FullName, largeImage);
            SetTooltipData(cmd, commandClassType.Name);
            return cmd;
        }

        /// <summary>
        /// Uses the given caption instead of a localized one, but still looks up tooltips by the
        /// class's short name.
        /// </summary>
        public Command CreateCommand(Type commandClassType, Bitmap largeImage, string caption) {
            var cmd = CreateCommand(commandClassType.FullName, caption, _assemblyPath, commandClassType.FullName, largeImage);
            SetTooltipData(cmd, commandClassType.Name);
            return cmd;
        }
        public Command CreateCommandInner(Type commandClassType, string caption) {
            return CreateCommand(commandClassType.FullName, caption, _assemblyPath, commandClassType.FullName);
        }
        Command CreateCommand(string name, string text, string assemblyPath, string className) {
            return new Command(name, text, assemblyPath, className);
        }

        Command CreateCommand(string name, string text, string assemblyPath, string className, Bitmap largeImage) {
            return new Command(name, text, assemblyPath, className, largeImage);
        }

        /// <summary>
        /// Looks up key + "Tooltip" and key + "TooltipLong". A blank result, or one starting with
        /// "$" such as "$missing", counts as absent and leaves the command's current value
        /// untouched.
        /// </summary>
        void SetTooltipData(Command command, string commandResourceKey) {
            var tooltip     = GetLocalizedString(commandResourceKey + "Tooltip");
            var tooltipLong = GetLocalizedString(commandResourceKey + "TooltipLong");

            if (!string.IsNullOrWhiteSpace(tooltip) && !tooltip.StartsWith("$")) {
                command.ToolTip = tooltip;
            }

            if (!string.IsNullOrWhiteSpace(tooltipLong) && !tooltipLong.StartsWith("$")) {
                command.LongDescription = tooltipLong;
            }
        }

        string GetLocalizedString(string key) {
            if (_getLocalizedString != null) {
                return _getLocalizedString(key);
            }

            return Ac.Mui.Localization.GetString(key);
        }

        /// <summary>
        /// The tooltip comes from the command and the images and long description from
        /// CreatedButton, which must be set because the initializer reads it outside the try.
        /// Hiding the original button and copying its contextual help are best effort, so the data
        /// is still returned if either fails.
        /// </summary>
        public static PushButtonData GetDataFromCreatedMenuItem(Command menuItemInsertElements) {
            var data = new PushButtonData(menuItemInsertElements.Name, menuItemInsertElements.Text, menuItemInsertElements.AssemblyPath, menuItemInsertElements.ClassName) {
                ToolTip            = menuItemInsertElements.ToolTip,
                Image              = menuItemInsertElements.CreatedButton.Image,
                LargeImage         = menuItemInsertElements.CreatedButton.LargeImage,
                ToolTipImage       = menuItemInsertElements.CreatedButton.ToolTipImage,
                LongDescription    = menuItemInsertElements.CreatedButton.LongDescription,
            };
            try {
                menuItemInsertElements.CreatedButton.Visible = false;
                data.SetContextualHelp(menuItemInsertElements.CreatedButton.GetContextualHelp());
            } catch { }
            return data;
        }

        /// <summary>
        /// Applies the same help to the pulldown and then to each item. A failure stops the loop
        /// silently, leaving later items without help.
        /// </summary>
        public static void SetContextualHelp(PulldownButton pdb, ContextualHelp helpInvoke) {
            try {
                pdb.SetContextualHelp(helpInvoke);
                foreach (var pushButton in pdb.GetItems()) {
                    pushButton.SetContextualHelp(helpInvoke);
                }
            } catch { }
        }
        /// <summary>
        /// Same as the pulldown overload, acting on the CreatedButton of the DropDownButton
        /// wrapper.
        /// </summary>
        public static void SetContextualHelp(DropDownButton mainButton, ContextualHelp helpInvoke) {
            try {
                mainButton.CreatedButton.SetContextualHelp(helpInvoke);
                foreach (var pushButton in mainButton.CreatedButton.GetItems()) {
                    pushButton.SetContextualHelp(helpInvoke);
                }
            } catch { }
        }
    }

    /// <summary>
    /// Ties a modeless window to the current document: event subscriptions are made in the
    /// constructor and removed only when the window closes.
    /// </summary>
    public class ModlessWindowDocumentChangingHelper {
        private readonly Window     _window;
        private readonly UIApplication _uiApp;

        public ModlessWindowDocumentChangingHelper(Window window, UIApplication uiApp) {
            _uiApp = uiApp;
            _window = window;

            _window.Closed                          += (s, e) => WindowClosed();
            _uiApp.ViewActivated                    += ApplicationViewActivated;
            _uiApp.ViewActivating                   += ApplicationViewActivating;
            _uiApp.Application.DocumentClosing      += ApplicationDocumentClosing;
            _uiApp.Application.DocumentClosed       += ApplicationDocumentClosed;
        }

        /// <summary>
        /// Unsubscribing stops the Revit application events from holding references to this helper
        /// and its closed window.
        /// </summary>
        void WindowClosed() {
            try {
                _uiApp.ViewActivated -= ApplicationViewActivated;
                _uiApp.ViewActivating -= ApplicationViewActivating;
                _uiApp.Application.DocumentClosing -= ApplicationDocumentClosing;
                _uiApp.Application.DocumentClosed -= ApplicationDocumentClosed;
            } catch { }
        }
        /// <summary>
        /// Closes on any document closing, not only the document the window was opened for.
        /// </summary>
        void ApplicationDocumentClosing(object sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e) {
            CloseWindow();
        }
        void ApplicationDocumentClosed(object sender, Autodesk.Revit.DB.Events.DocumentClosedEventArgs e) {
            CloseWindow();
        }
        /// <summary>
        /// Compares the previous and current views' documents by hash code and closes the window
        /// when they differ. If either view is null nothing happens, and any exception also closes
        /// the window.
        /// </summary>
        void ApplicationViewActivated(object sender, ViewActivatedEventArgs e) {
            try {
                var pView = e.PreviousActiveView;
                var cView = e.CurrentActiveView;

                if (pView != null && cView != null) {
                    int hashP = pView.Document.GetHashCode();
                    int hashC = cView.Document.GetHashCode();
                    if (hashP != hashC) {
                        CloseWindow();
                    }
                }
            } catch {
                CloseWindow();
            }
        }

        /// <summary>
        /// Same check before the switch completes, using the view about to become active. A
        /// cross-document switch can therefore reach CloseWindow from both the activating and the
        /// activated events.
        /// </summary>
        void ApplicationViewActivating(object sender, ViewActivatingEventArgs e) {
            try {
                var nView = e.NewActiveView;
                var cView = e.CurrentActiveView;

                if (nView != null && cView != null) {
                    int hashN = nView.Document.GetHashCode();
                    int hashC = cView.Document.GetHashCode();
                    if (hashN != hashC) {
                        CloseWindow();
                    }
                }
            } catch {
                CloseWindow();
            }
        }

        /// <summary>
        /// Closing is best effort: any exception from Close is swallowed.
        /// </summary>
        void CloseWindow() {
            try {
                if (_window != null) {
                    _window.Close();
                }
            } catch { }
        }
    }
}
