using System.ComponentModel;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    /// <summary>
    /// One row of a check of framed hosts: the host and what is wrong with its frame.
    /// </summary>
    public class FrameHostValidationResult : IValidationResultBase
    {
        private bool _isSelectedInUI;

        public event PropertyChangedEventHandler PropertyChanged;

        public Element Element { get; set; }

        public string Message { get; set; }

        public string Category { get; set; }

        public string ElementName => Element?.Name;

        public string ElementId => Element?.Id.ToString();

        public bool IsSelectedInUI
        {
            get => _isSelectedInUI;
            set
            {
                _isSelectedInUI = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectedInUI)));
            }
        }
    }
}
