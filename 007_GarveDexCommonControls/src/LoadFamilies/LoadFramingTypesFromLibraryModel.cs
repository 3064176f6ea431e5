/*
 * Holds the framing-type loading settings, a list of custom library path items and an overwrite
 * flag, and saves or restores them as XML through ApplicationData.
 */
using System.Collections.Generic;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.CommonControls.LoadFamilies;

/// <summary>
/// Using CustomPaths
/// </summary>
public class LoadFramingTypesFromLibraryModel
{
    public List<MultiSelectItemWithBrowseCommandModel> CustomPaths { get; set; }

    public bool OverwriteParameters { get; set; }

    public LoadFramingTypesFromLibraryModel()
    { }

    public LoadFramingTypesFromLibraryModel(List<MultiSelectItemWithBrowseCommandModel> customPaths, bool overwriteParameters)
    {
        CustomPaths = customPaths;
        OverwriteParameters = overwriteParameters;
    }

    public void Persist()
    {
        ApplicationData.SerializeXml(this, "LoadFramingTypesSettings.xml");
    }

    /// <summary>
    /// Returns the saved settings; if that file yields nothing, it builds a new model from the list
    /// in CustomLibraryPaths.xml with OverwriteParameters off, and that list may itself be null.
    /// </summary>
    public static LoadFramingTypesFromLibraryModel GetPersisted()
    {
        var deserialized = ApplicationData.DeserializeXml(typeof(LoadFramingTypesFromLibraryModel), "LoadFramingTypesSettings.xml") as LoadFramingTypesFromLibraryModel;

        if (deserialized == null)
        {
            return new LoadFramingTypesFromLibraryModel(ApplicationData.DeserializeXml(typeof(List<MultiSelectItemWithBrowseCommandModel>), "CustomLibraryPaths.xml") as List<MultiSelectItemWithBrowseCommandModel>, false);
        }

        return deserialized;
    }
}
