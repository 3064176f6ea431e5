/*
 * Holds the Revit document, the tree configuration window and the folder of configuration files.
 * It deletes a named configuration by joining that folder, the name and an .xml extension, and it
 * swallows any failure.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Controls;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Utilities.ApplicationUtils;
using GarveDex.Utilities.AppDomainUtils;
using TextBox = System.Windows.Controls.TextBox;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigManagerBase
    {
        public ConfigManagerBase(Document doc, TreeConfigMainWindow form)
        {
            Doc = doc;
            Window = form;

        }

        public TreeConfigMainWindow Window { get; set; }
        public Document Doc { get; set; }
        public ComboBox CbConfigs { get; set; }
        public String DefaultConfigName { get; set; } = string.Empty;
        public String PathToConfigs { get; set; }

        public void DeleteFile(string fileName)
        {
            // Pass the name without its extension, since ".xml" is appended here. A null
            // PathToConfigs makes Path.Combine throw, and the empty catch hides that too.
            try { GarveDex.Utilities.AppDomainUtils.ApplicationData.DeleteFileByFullPath(Path.Combine(PathToConfigs, fileName) + ".xml"); }
            catch { }
        }
    }
}
