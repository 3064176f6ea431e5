/*
 * Holds a GUID string and a name; XmlSerializer persists both, while the host link and the
 * callback are excluded by XmlIgnore. Setting GUID through the property calls the static callback
 * and then tells the host item that tagging changed. Setting Name, or constructing with values,
 * triggers neither.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class GuidAndName : INotifyPropertyChanged
    {
        private string _GUID;
        private string _name;

        [XmlIgnore]
        public AssemblyViewConfigItem MyHost { get; set; }

        /// <summary>
        /// Static, so one callback is shared by every instance, and any GUID change on any instance
        /// runs it.
        /// </summary>
        [XmlIgnore]
        public static Action DoOnChangedGUID { get; set; }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        public string GUID
        {
            get { return _GUID; }
            set
            {
                _GUID = value;
                if (DoOnChangedGUID != null)
                {
                    DoOnChangedGUID();
                }
                if (MyHost != null)
                {
                    MyHost.NotifyTaggingPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer, which then assigns GUID through the
        /// setter and so triggers the notifications.
        /// </summary>
        public GuidAndName()
        {
        }

        /// <summary>
        /// Writes the fields directly, bypassing the GUID setter, so construction raises neither
        /// the callback nor the host notification.
        /// </summary>
        public GuidAndName(string guid, string name)
        {
            _GUID = guid;
            _name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
