/*
 * Row for a user-chosen company folder. Its BrowseCommand opens a folder picker and, on OK, puts
 * the chosen path into Item and DisplayName and switches the row to the non-empty catalog caption.
 * The captions and the command are XmlIgnore, so only the path and the selection flags go to XML.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ac.Mui;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.LoadFamilies
{
    public class MultiSelectItemWithBrowseCommandModel : MultiSelectItemModel<string>
    {
        private RelayCommand _browseCommand;

        /// <summary>
        /// Browse for folder command
        /// </summary>
        [XmlIgnore]
        public RelayCommand BrowseCommand
        {
            get
            {
                // Created on first read and then reused, so every binding gets the same command
                // instance.
                if (_browseCommand == null)
                {
                    _browseCommand = new RelayCommand(x =>
                    {
                        var newFile = BrowseForFile();
                        if (newFile != null)
                        {
                            Item = newFile;
                            DisplayName = newFile;
                            DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName");
                            // Setting Item and DisplayColumnCaption raises no notification, so the
                            // change events are sent here explicitly.
                            OnPropertyChanged(nameof(Item));
                            OnPropertyChanged(nameof(DisplayName));
                            OnPropertyChanged("Opacity");
                            OnPropertyChanged(nameof(DisplayColumnCaption));
                        }
                    });
                }
                return _browseCommand;
            }
        }

        [XmlIgnore]
        public string SelectColumnCaption { get; set; }

        /// <summary>
        /// Browses for folder.
        /// </summary>
        /// <returns></returns>
        private string BrowseForFile()
        {
            var dialog = new FolderBrowserDialog();
            // The picker opens at the current path if that folder exists; a cancelled dialog
            // returns null and the row keeps its old values.
            if (Directory.Exists(Item))
            {
                dialog.SelectedPath = Item;
            }
            var result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                return dialog.SelectedPath;
            }
            return null;
        }
        [XmlIgnore]
        public string DisplayColumnCaption { get; set; } = Localization.GetString("globalCaptionCompanyCatalogNameEmpty");
    }
}
