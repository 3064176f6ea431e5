using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// The frame details configuration window (cDetailConfiguration): the details configurations of the repository in
    /// the configuration window's box, the one chosen in the configuration dialog's detail tabs; OK saves it.
    /// </summary>
    public static class FrameDetailsConfigurationShower
    {
        /// <summary>The name of the configuration made where the folder holds none (as the tagging configurations name theirs).</summary>
        private const string FirstConfigurationName = "Default Configuration";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Result Show(Document doc, string title)
        {
            var configurations = new FrameDetailsConfigurationRepository().GetConfigurations();
            if (configurations.Count == 0)
                configurations.Add(new FrameDetailsConfiguration { ConfigurationName = FirstConfigurationName });
            var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Details);
            form.InitDetailsConfigurationWindow(doc, DefaultSettingsUtilities.InitMaterialClassTypes(doc), configurations,
                FrameDetailsConfigurationRepository.Persist);
            form.SetTitle(title);
            GarveDex.Common.UI.RevitOwnerWindowHandler.SetOwner(form);
            form.ShowDialog();
            return Result.Succeeded;
        }
    }
}
