/*
 * Holds the user's custom library paths and the overwrite-parameters choice for the family-loading
 * dialog, and saves or restores them as XML application data. GetPersisted is read when the dialog
 * model is built, and Persist is called after the dialog is confirmed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class LoadFramingTypesFromLibraryModel
    {
        public List<MultiSelectItemWithBrowseCommandModel> CustomPaths { get; set; }
        public bool OverwriteParameters { get; set; }

        /// <summary>
        /// XML deserialization needs a public parameterless constructor.
        /// </summary>
        public LoadFramingTypesFromLibraryModel()
        {
            
        }
        public LoadFramingTypesFromLibraryModel(List<MultiSelectItemWithBrowseCommandModel> customPaths, bool overwriteParameters)
        {
            CustomPaths = customPaths;
            OverwriteParameters = overwriteParameters;
        }

        public void Persist()
        {
            // Any save error is swallowed, so it never reaches the caller.
            try
            {
                ApplicationData.SerializeXml(this, "LoadFramingTypesSettings.xml");
            }
            catch
            {
            }
        }

        public static LoadFramingTypesFromLibraryModel GetPersisted()
        {
            var result = ApplicationData.DeserializeXml(typeof(LoadFramingTypesFromLibraryModel), "LoadFramingTypesSettings.xml") as LoadFramingTypesFromLibraryModel;
            // When deserialization yields no model, the paths come from CustomLibraryPaths.xml
            // instead and overwriting is switched off. That list may itself be null.
            if (result == null)
            {
                result = new LoadFramingTypesFromLibraryModel(ApplicationData.DeserializeXml(typeof(List<MultiSelectItemWithBrowseCommandModel>), "CustomLibraryPaths.xml") as List<MultiSelectItemWithBrowseCommandModel>, false);
            }

            return result;
        }
    }
}
