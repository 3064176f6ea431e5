using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ac.Mui;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A frame's settings as a framing configuration (a copy, by XML), and saved as one under the name the user gives.
    /// </summary>
    public static class TotalWallFrameToDefaultFrameInfoUtils
    {
        /// <summary>A configuration with a copy of the frame's settings, named as the configuration the frame was made with.</summary>
        public static FrameConfigurationInfo ConvertToXml(TotalFrame frame)
        {
            FrameConfigurationInfo configuration;
            if (frame.DefaultFrameInfo is FrameConfigurationInfo frameConfiguration)
            {
                configuration = frameConfiguration.CloneXML();
            }
            else
            {
                var xml = new StringWriter();
                new XmlSerializer(typeof(DefaultFrameInfo), new XmlRootAttribute(nameof(FrameConfigurationInfo))).Serialize(xml, frame.DefaultFrameInfo);
                configuration = (FrameConfigurationInfo)new XmlSerializer(typeof(FrameConfigurationInfo)).Deserialize(new StringReader(xml.ToString()));
                configuration.ConfigurationName = frame.CommonWallFrameInfo?.InitialConfigurationName;
            }
            return configuration;
        }

        /// <summary>
        /// Saves the settings of the first frame chosen as a framing configuration under the name the user gives; one
        /// of that name is overwritten (keeping its id) only when the user agrees.
        /// </summary>
        public static void SaveAsXml(List<WallAndFrames> wallAndFrames)
        {
            var frame = wallAndFrames?.FirstOrDefault(x => x.Frames.Count > 0)?.Frames[0];
            if (frame?.DefaultFrameInfo == null)
                return;

            var name = AskConfigurationName(frame.CommonWallFrameInfo?.InitialConfigurationName);
            if (name == null || !FileNameUtils.IsFileNameValid(name, true))
                return;

            var configuration = ConvertToXml(frame);
            configuration.IsPedefinedConfig = false;
            var path = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), name + ".xml");
            if (File.Exists(path))
            {
                if (MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageOverwriteExistingConfig")) != DialogResult.Yes)
                    return;
                configuration.GUID = (ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), path) as FrameConfigurationInfo)?.GUID ?? configuration.GUID;
            }
            else
            {
                configuration.GUID = System.Guid.NewGuid().ToString();
            }
            configuration.Persist(name);
        }

        /// <summary>The name the user enters (the one given proposed); null when cancelled.</summary>
        private static string AskConfigurationName(string proposedName)
        {
            var getConfigName = new GetValue(showViewElementChecker: false) { Title = Localization.GetString("globalCaptionSave") };
            getConfigName.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
            getConfigName.tbValue.Text = proposedName;
            return getConfigName.ShowDialog().GetValueOrDefault() ? getConfigName.tbValue.Text : null;
        }
    }
}
