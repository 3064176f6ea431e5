/*
 * Resolves which assembly configuration (an IWorkShopmanager) to use, either for frame hosts about
 * to become assemblies or for existing assembly instances. Configurations come from a repository
 * loaded lazily from the document, and the picker dialog appears only when it holds more than one
 * configuration. For existing assemblies the chosen configuration name is cached per assembly type
 * name, so later instances of that type are not asked again. A confirmed pick is saved as the
 * repository default.
 */
using GarveDex.Common.UI;
using GarveDex.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.ShopDrawings.WorkshopAndAssembly.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly;

public class FrameAssemblyConfigurationSystem
{
    #region Fields

    /// <summary>
    /// Maps an assembly type name to a configuration name; written by OnResolved and read by
    /// GetAlreadyResolvedIfPossible.
    /// </summary>
    private readonly Dictionary<string, string> _assemblyTypeNameToConfigurationAlreadyResolved = new();
    private AssemblyViewConfigRepository _configurationsRepository;
    private readonly Document _doc;
    private readonly UIApplication _uiApp;

    #endregion

    #region Constructor

    /// <summary>
    /// With only a document, _uiApp stays null, so the picker is not positioned against the Revit
    /// main window.
    /// </summary>
    public FrameAssemblyConfigurationSystem(Document doc)
    {
        _doc = doc;
    }

    public FrameAssemblyConfigurationSystem(UIApplication uiApp)
    {
        _uiApp = uiApp;
        _doc = uiApp.ActiveUIDocument.Document;
    }

    #endregion

    #region Public Methods

    public IWorkShopmanager GetAssemblyConfigFramingTools(List<WallAndFrames> frameHosts)
    {
        var askForConfigurationPick = AskForToPickConfiguration();
        if (askForConfigurationPick)
        {
            // Starts true, so an empty host list also skips the dialog.
            var allHostsHavePredefinedConfig = true;
            foreach (var frameHost in frameHosts)
            {
                allHostsHavePredefinedConfig = allHostsHavePredefinedConfig &&
                                               GetPredefinedAssemblyConfigurationFromTypeParameter(frameHost.FrameHost
                                                   .DirectFrameHost) != null;
                // One host without a named configuration is enough to require the picker.
                if (!allHostsHavePredefinedConfig)
                {
                    break;
                }
            }

            // When every host names a configuration, the picker is skipped and the repository
            // default below is returned.
            if (allHostsHavePredefinedConfig)
            {
                askForConfigurationPick = false;
            }
        }

        // Null when the repository has no default; otherwise it also preselects the name in the
        // picker.
        IWorkShopmanager config = ConfigurationsRepository.GetDefaultConfig()?.Item;
        if (askForConfigurationPick)
        {
            config = PickConfiguration(config, false);
        }

        return config;
    }

    private IWorkShopmanager PickConfiguration(IWorkShopmanager conf, bool isUpdate)
    {
        // The progress window is hidden during the modal picker and shown again however the dialog
        // closes.
        var progressShown = Progress.IsShown;
        if (progressShown)
        {
            Progress.Hide();
        }

        var vm = new StartDimensioningVM(true, _doc, ConfigurationsRepository);
        if (_uiApp != null)
        {
            vm.ParentWindowLeft = _uiApp.MainWindowExtents.Left;
            vm.ParentWindowRight = _uiApp.MainWindowExtents.Right;
            vm.ParentWindowTop = _uiApp.MainWindowExtents.Top;
            vm.ParentWindowBottom = _uiApp.MainWindowExtents.Bottom;
        }

        vm.SelectedInfo.ShowSelectedCounts = false;
        vm.SelectedConfigurationName = conf.ConfigurationName;
        vm.ShowConfigs = (x, y) => { return ShowShopDrawingsForm(_doc, x, y); };
        var frm = new StartCreateWindow(vm);

        frm.MinWidth = 400.0;
        frm.groupBoxMark.Visibility = System.Windows.Visibility.Collapsed;
        frm.DataContext = vm;
        // isUpdate is true when resolving an existing assembly, and it only changes the title and
        // the confirm button text.
        if (isUpdate)
        {
            frm.Title =
                FramingLocalizationUtils.GetString("cUpdateAssemblies");
            frm.buttonCreate.Content = Ac.Mui.Localization.GetString("buttonOK");
        }
        else
        {
            frm.Title = Ac.Mui.Localization.GetString("cCreateAssembly", "Create Assembly");
        }

        RevitOwnerWindowHandler.SetOwner(frm);
        frm.ShowDialog();
        // DialogResult is a nullable bool: true loads the selected configuration and persists its
        // name as the default, while false or null (window closed) yields null.
        if (frm.DialogResult is { } value)
        {
            if (value)
            {
                conf = ConfigurationsRepository.GetConfiguration(vm.SelectedConfigurationName);
                ConfigurationsRepository.DefaultConfigInfo.ConfigurationName = vm.SelectedConfigurationName;

                ConfigurationsRepository.DefaultConfigInfo.Persist();
            }
            else
            {
                conf = null;
            }
        }
        else
        {
            conf = null;
        }

        if (progressShown)
        {
            Progress.Show();
        }

        return conf;
    }

    private bool AskForToPickConfiguration()
    {
        return ConfigurationsRepository.Configurations.Count() > 1;
    }

    /// <summary>
    /// Resolution order is the type-name cache, then the configuration named in the assembly's
    /// stored data, then the document default, which the user's pick replaces when there is a
    /// choice.
    /// </summary>
    public IWorkShopmanager GetAssemblyConfigFramingTools(Autodesk.Revit.DB.AssemblyInstance assemblie)
    {
        IWorkShopmanager conf = GetAlreadyResolvedIfPossible(assemblie);
        if (conf != null)
        {
            return conf;
        }

        var frameAssemblyInfo = assemblie.Get();
        if (frameAssemblyInfo.AssemblyConfiguration != null)
        {
            // A stored name that is no longer in the repository falls through to the default.
            conf = ConfigurationsRepository.Configurations.Select(x => x.Item).FirstOrDefault(x =>
                x.ConfigurationName ==
                frameAssemblyInfo.AssemblyConfiguration.Name);
            if (conf != null)
            {
                OnResolved(assemblie, conf);
                return conf;
            }
        }

        conf = AssemblyViewConfigRepository.GetDefaultConfig(assemblie.Document);
        if (AskForToPickConfiguration())
        {
            conf = PickConfiguration(conf, true);
        }

        // A null result from a cancelled picker is not cached, so the next assembly of this type
        // asks again.
        OnResolved(assemblie, conf);
        return conf;
    }

    private DefaultWorkShopmanager GetAlreadyResolvedIfPossible(Autodesk.Revit.DB.AssemblyInstance assemblie)
    {
        // If the repository returns null for the remembered name, the caller treats it as a cache
        // miss.
        if (_assemblyTypeNameToConfigurationAlreadyResolved.ContainsKey(assemblie.AssemblyTypeName))
        {
            return ConfigurationsRepository.GetConfiguration(
                _assemblyTypeNameToConfigurationAlreadyResolved[assemblie.AssemblyTypeName]);
        }

        return null;
    }

    private void OnResolved(Autodesk.Revit.DB.AssemblyInstance assemblie, IWorkShopmanager configuration)
    {
        // The first configuration resolved for a type name is kept, and later ones are ignored.
        if (configuration != null && !_assemblyTypeNameToConfigurationAlreadyResolved.ContainsKey(assemblie
                .AssemblyTypeName))
        {
            _assemblyTypeNameToConfigurationAlreadyResolved.Add(assemblie.AssemblyTypeName,
                configuration.ConfigurationName);
        }
    }

    public DefaultWorkShopmanager GetPredefinedAssemblyConfigurationFromTypeParameter(Element host)
    {
        // Reads the parameter from the host instance or its type; an empty or whitespace value
        // means no predefined configuration.
        if(ParameterUtilsAc.GetParameterValueInstaceOrTypeAsStringNotNullable(host, "Smart Assembly Configuration")  is { } names)
        {
            if (!string.IsNullOrWhiteSpace(names))
            {
                return ConfigurationsRepository.GetConfiguration(names);
            }
        }


        return null;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Serves as the picker callback: it shows the workshop configuration form modally and reports
    /// its dialog result and the configuration current at close. Any failure is swallowed, which
    /// leaves the SMResult fields unset.
    /// </summary>
    private static SMResult ShowShopDrawingsForm(Document doc, string activeConfigurationName,
        bool isEditWorkshopConfiguration)
    {
        var smReslt = new SMResult();
        try
        {
            var manager = new FramingWorkshopConfigShower(doc);
            var frm = manager.InitWorkshopDrawingForm(activeConfigurationName, isEditWorkshopConfiguration);
            var result = frm.ShowDialog();
            try
            {
                smReslt.Last = frm.ConfigManager.GetCurentConfig().ConfigurationName;
            }
            catch
            {
                // ignored
            }

            smReslt.ShowResult = result;
        }
        catch
        {
            // ignored
        }

        return smReslt;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Created on first access from _doc and reused for the life of this object.
    /// </summary>
    private AssemblyViewConfigRepository ConfigurationsRepository
    {
        get
        {
            if (_configurationsRepository == null)
            {
                _configurationsRepository = AssemblyViewConfigRepository.GetRepository(_doc);
            }

            return _configurationsRepository;
        }
    }

    #endregion
}
