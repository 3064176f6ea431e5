/*
 * Holds the CNC export destination settings: the directory choice, file and folder naming, and
 * profile naming. These settings are stored as XML in the application data folder. Get loads the
 * saved file, or a new instance, and forces exactly one directory item, which GetPath reads when a
 * custom directory is chosen. Persist writes either the default file that Get reads or a named
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Utilities;

namespace GarveDex.CncUtils.ExportDestination.Model;

public class CncExportDestinationConfiguration : IXmlConfiguration, IConfiguration, IXmlConfigurationWithPersistance<CncExportDestinationConfiguration>
{
    /// <summary>
    /// Get normalizes this list to a single entry holding the custom folder path.
    /// </summary>
    public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new();

    #region Changes V2

    public CncExportCommonConfiguration CommonConfiguration { get; set; } = new();

    public ExportFileNameSettings FileNameSettings { get; set; } = new ExportFileNameSettings();
    public ExportFileNameSettings FolderNameSettings { get; set; } = new ExportFileNameSettings();
    public ProfileNameSettings ProfileNameSettings { get; set; } = new ProfileNameSettings();


    /// <summary>
    /// XmlIgnore members are used for display only and are not written by Persist.
    /// </summary>
    [XmlIgnore]
    public string SelectColumnCaption { get; set; } = "";
    [XmlIgnore]
    public string DisplayColumnCaption { get; set; } = Localization.GetString("labelCustomExportDirectory");

    public string ConfigurationName { get; set; } = "ExportDirectoryConfiguration";

    /// <summary>
    /// Each new instance gets a fresh value; deserialization replaces it with the stored one when
    /// the XML contains it.
    /// </summary>
    public string GUID { get; set; } = Guid.NewGuid().ToString();

    #endregion


    public CncExportDestinationConfiguration()
    {
    }

    public CncExportDirectoryLocation ExportDirectoryType { get; set; }

    [XmlIgnore]
    public Visibility SelectCheckboxVisibility => Visibility.Hidden;


    public bool IsPedefinedConfig { get; set; }

    public static CncExportDestinationConfiguration Get()
    {
        CncExportDestinationConfiguration result = null;
        result =
            AppDomainUtils.ApplicationData.DeserializeXml(typeof(CncExportDestinationConfiguration),
                "ExportDirectoryConfiguration.xml") as CncExportDestinationConfiguration;
        if (result == null)
        {
            result = new CncExportDestinationConfiguration();
        }

        // Any count other than one, including a null list, is replaced by a single entry pointing
        // to the application data tool folder. Any saved items are discarded.
        if (result.Items?.Count != 1) {
            result.Items = new List<MultiSelectItemWithBrowseCommandModel>
            {
                new()
                {
                    Item = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(),
                    DisplayName = string.Empty
                }
            };
        }

        return result;
    }

    public string GetPath()
    {
        if (ExportDirectoryType == CncExportDirectoryLocation.ProjectDirectory)
        {
            // Null tells the caller to use the project's directory rather than a stored path.
            return null;
        }
        // Depends on Get having left at least one item in the list.
        return Items.First().Item;
    }

    public bool Persist(string name = "")
    {
        try
        {
            // A blank or whitespace name writes the default file that Get reads. Otherwise, for
            // example, "Shop" writes "Shop.xml". Any exception during writing returns false.
            if (String.IsNullOrWhiteSpace(name))
            {
                AppDomainUtils.ApplicationData.SerializeXml(this,
                    "ExportDirectoryConfiguration.xml");
            }
            else
            {
                AppDomainUtils.ApplicationData.SerializeXml(this, name + ".xml");
            }
        }
        catch
        {
            return false;
        }
        return true;
    }
}
