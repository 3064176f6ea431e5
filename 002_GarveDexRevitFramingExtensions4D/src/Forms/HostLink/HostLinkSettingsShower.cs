using System.Windows;
using System.Windows.Controls;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Common.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The host link settings on their own (cWallLink): the host types of the running tool with their layers' links to
    /// framing configurations (<see cref="FrameHostTypesMegaConfig.GetAllLinkInfo"/>) in a window; Save stores them.
    /// </summary>
    public static class HostLinkSettingsShower
    {
        public static Result Show(Document doc, string title)
        {
            var links = FrameHostTypesMegaConfig.GetAllLinkInfo(doc);
            var save = new Button { Content = FramingLocalizationUtils.GetString("globalCaptionSave"), IsDefault = true, Margin = new Thickness(4) };
            DockPanel.SetDock(save, Dock.Bottom);
            var window = new Window
            {
                Title = title,
                Width = 900,
                Height = 600,
                Content = new DockPanel { Children = { save, new HostLinkSettings { DataContext = links } } }
            };
            save.Click += (sender, args) => window.DialogResult = true;
            RevitOwnerWindowHandler.SetOwner(window);
            if (window.ShowDialog() != true)
                return Result.Cancelled;
            links.Persist();
            return Result.Succeeded;
        }
    }
}
