/*
 * Describes the shape shared by validation results: the element checked, a message and category,
 * read-only name and id text, and a UI selection flag, with change notification.
 */
using Autodesk.Revit.DB;
using CsvHelper.Configuration.Attributes;
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    public interface IValidationResultBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Ignore keeps the Revit element out of CsvHelper output, and the designer attribute hides
        /// it from serialization, so exports carry the text members instead.
        /// </summary>
        [Ignore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        Element Element { get; set; }

        string Message { get; set; }
        string Category { get; set; }
        string ElementName { get; }

        string ElementId { get; }

        #region bindings

        /// <summary>
        /// UI binding flag; since the interface extends INotifyPropertyChanged, bound views can
        /// follow its changes.
        /// </summary>
        bool IsSelectedInUI { get; set; }

        #endregion Bindings
    }
}
