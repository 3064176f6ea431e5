/*
 * A single editable library folder entry whose browse command lets the user pick a folder and
 * writes it into Item and DisplayName. The command and the column captions are excluded from XML
 * serialization, and equality is by reference identity.
 */
using Autodesk.Revit.DB;
using Prism.Commands;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.CommonControls.LoadFamilies;
using Application = Autodesk.Revit.ApplicationServices.Application;
using IOPath = System.IO.Path;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class MultiSelectItemWithBrowseCommandModel : MultiSelectItemModel<string>
    {
        #region Fields

        private RelayCommand _browseCommand;

        #endregion

        [XmlIgnore]
        public RelayCommand BrowseCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_browseCommand == null)
                {
                    _browseCommand = new RelayCommand(x =>
                    {
                        string browse = BrowseForFile();
                        // A cancelled dialog returns null, which leaves the entry unchanged.
                        if (browse != null)
                        {
                            Item = browse;
                            DisplayName = browse;

                            OnPropertyChanged(nameof(Item));
                        }
                    });
                }

                return _browseCommand;
            }
        }

        [XmlIgnore]
        public string SelectColumnCaption { get; set; }
        [XmlIgnore]
        public string DisplayColumnCaption { get; set; }

        /// <summary>
        /// Reference equality paired with identity hashing keeps two entries with the same path
        /// distinct, so equality-based removal of the selected entry matches only that instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        private string BrowseForFile()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The dialog opens at the current path only when that folder exists; otherwise it uses
            // its default start.
            if (Directory.Exists(Item))
            {
                dialog.SelectedPath = Item;
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.SelectedPath;
            }

            return null;
        }
    }
}
