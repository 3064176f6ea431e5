/*
 * Holds a Revit project document in a plain object, so it can be created empty and assigned later
 * or built with the document.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public class WPF_DOC_HACk
    {
        Document _projectDocument;

        #region Get&Set
        public Document ProjectDocument
        {
            get
            {
                return _projectDocument;
            }
            set
            {
                _projectDocument = value;
            }
        }
        #endregion
        #region Constructor
        public WPF_DOC_HACk()
        {
        }
        /// <summary>
        /// The document is stored through the property, while the parameterless constructor leaves
        /// it null until ProjectDocument is set.
        /// </summary>
        public WPF_DOC_HACk(Document projectDocument)
        {
            ProjectDocument = projectDocument;
        }
        #endregion

    }
}
