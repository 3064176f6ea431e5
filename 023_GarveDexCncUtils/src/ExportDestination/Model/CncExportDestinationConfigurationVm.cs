/*
 * Wraps a destination configuration for binding and fills in its profile naming context from the
 * active document. The constructor sets the metric flag from the document's display unit system.
 * It sets the CNC type from the argument, with null becoming the enum's default value. Both values
 * are XmlIgnore and are therefore not saved with the configuration.
 */
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace GarveDex.CncUtils.ExportDestination.Model;

public class CncExportDestinationConfigurationVm : BindableBase
{
    #region Changes V2

    public CncExportDestinationConfiguration Model { get; set; }
    public RelayCommand OkCommand { get; private set; }
    public RelayCommand CancelCommand { get; private set; }

    public Document CurrentProjectDocument { get; set; }

    #endregion

    #region Changes V2

    public CncExportDestinationConfigurationVm(CncExportDestinationConfiguration model,
        Document doc, CncType? cncType)
    {
        Model = model;
        CurrentProjectDocument = doc;

        Model.ProfileNameSettings.IsMetric = doc.DisplayUnitSystem == DisplayUnit.METRIC;
        Model.ProfileNameSettings.CncType = cncType.GetValueOrDefault();

        OkCommand = new RelayCommand(o =>
        {

        });
        CancelCommand = new RelayCommand(o =>
        {

        });
    }

    #endregion
}
