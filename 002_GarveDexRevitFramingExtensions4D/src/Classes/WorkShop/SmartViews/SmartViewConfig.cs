/*
 * Holds the SmartViews settings for assembly views and saves and loads them as XML under the
 * application data folder. The settings are a list of per-view items, a sheet item, detail-view
 * naming and many flags. GetConfig loads the file, or falls back to a library path, or builds
 * defaults with InitDefault, and in each case then runs PostGet and SetAllViewTemplates, which
 * fill each item's view template, crop and view type choices from the open Revit document.
 * SetAllDimensioningAndTaggingTemplates is a separate call that fills the dimensioning and tagging
 * lists. GetViewConfigItem maps an existing Revit view back to its item, and
 * IsAllItemsUniquelyComparable marks items that such a lookup could not tell apart. Several
 * setters raise PropertyChanged for bound UI and keep paired flags consistent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Wpf.Extensions.Collections;
using Autodesk.Revit.DB;
using Ac.Mui;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

/// <summary>
///     General configuration for SmartViews feature
/// </summary>
[XmlInclude(typeof(AssemblyViewSheetConfigItem))]
public class SmartViewConfig : IRuleParameterExtendedProvider, INotifyPropertyChanged, IViewConfig
{
    /// <summary>
    /// Used as a relative name by SerializeXml and inside the Metric or Imperial subfolder.
    /// GetConfig builds its paths from a literal of the same name rather than from this field, so
    /// both must match for saved files to be read back.
    /// </summary>
    private static string _configFileName = "AssemblyViewsConfig.xml";

    [XmlIgnore]
    public Document Doc { get; set; }

    /// <summary>
    /// Created here, before the constructor runs, so the constructor can filter its available
    /// items. On XML load the serializer later replaces it through the DetailViewNameSettings
    /// setter, which filters again.
    /// </summary>
    private DetailViewNameModel _detailViewNameSettings = new();

    /// <summary>
    /// When true, Persist and GetConfig use the Metric or Imperial subfolder chosen by
    /// GLOBAL_PARAMETERS.DUT; when false, one file serves both unit systems. It is public, static
    /// and writable, so it can change at runtime.
    /// </summary>
    public static bool ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;

    /// <summary>
    /// Gets or sets a value indicating whether [create detail views later with other command].
    /// </summary>
    /// <value><c>true</c> if [create detail views later with other command]; otherwise, <c>false</c>.</value>
    private bool _createDetailViewsLaterWithOtherCommand = true;

    /// <summary>
    /// Gets or sets a value indicating whether [persist configuration assembly was created with].
    /// </summary>
    /// <value><c>true</c> if [persist configuration assembly was created with]; otherwise, <c>false</c>.</value>
    private bool _persistConfigurationAssemblyWasCreatedWith = true;

    /// <summary>
    ///     The assembly view config items
    /// </summary>
    private ObservableCollection<SmartViewConfigItem> _assemblyViewConfigItems;

    /// <summary>
    /// IsVisible is not serialized, so every loaded or new config starts visible.
    /// </summary>
    private bool _isVisible = true;

    private StudType _studsType = StudType.INVALID;

    /// <summary>
    ///     The sheet config
    /// </summary>
    private AssemblyViewSheetConfigItem _sheetConfig;

    private bool _flipFrontView;

    private bool _createDetailViewsOnlyForPrimaryAssembly;
    private bool _insertGravityPoint;
    private bool _reverseFrontBackViews;
    private bool _reverseFloorTopBottomViews;

    private bool _reverseGenericModelTopBottomViews;

    private bool _includeOpeningsToAssembly;
    private bool _rotateViews90;
    private bool _isolateSelected;
    private bool _isolateSelectedCategories;
    private bool _includeHostedElements;
    private bool _cropRegionVisible;
    /// <summary>
    /// Both crop values are excluded from XML, so after loading they hold these defaults (1.5 and
    /// 2) until code assigns them.
    /// </summary>
    private double _cropViewExtensionFactor = 1.5;
    private int _cropViewNumberOfDiemnsions = 2;
    private ViewSectionRotation _viewSectionRotationType;
    private bool _tagWithLeaders;

    private bool _extendViewers;
    private bool _shrinkViewers;

    /// <summary>
    /// Removes the AssemblyMark and AssemblyName entries from the default name settings so they are
    /// never offered for SmartViews.
    /// </summary>
    public SmartViewConfig()
    {
        var availabelItems = _detailViewNameSettings.AvailableItems;

        RemoveNonSmartViewDetailViewAvailableItems(ref availabelItems);
        _detailViewNameSettings.AvailableItems = availabelItems;
    }

    /// <summary>
    /// Walks from the end so that RemoveAt never shifts an item not yet visited. With three items
    /// and matches at indexes 0 and 2, index 2 goes first and index 0 is still at 0 when reached.
    /// The list is changed in place; the ref is never reassigned, so callers write back the same
    /// instance.
    /// </summary>
    private static void RemoveNonSmartViewDetailViewAvailableItems(ref TrulyObservableCollection<DetailViewNameParameterItem> availableItems)
    {
        for (var i = availableItems.Count - 1; i >= 0; i--)
        {
            if (availableItems[i].Parameter is DetailViewNameParameterItemType.AssemblyMark
                or DetailViewNameParameterItemType.AssemblyName)
            {
                availableItems.RemoveAt(i);
            }
        }
    }

    /// <summary>
    ///     Gets or sets the title block config.
    /// </summary>
    /// <value>
    ///     The title block config.
    /// </value>
    public AssemblyViewSheetConfigItem SheetConfig
    {
        get => _sheetConfig;
        set
        {
            _sheetConfig = value;
        }
    }


    /// <summary>
    /// Null until InitDefault runs or XML fills it; most methods below use it without a null check
    /// and rely on their catch blocks.
    /// </summary>
    public ObservableCollection<SmartViewConfigItem> AssemblyViewConfigItems
    {
        get => _assemblyViewConfigItems;
        set
        {
            _assemblyViewConfigItems = value;
        }
    }

    /// <summary>
    /// Exposes the same collection as an IList and is kept out of XML so the items are written only
    /// once.
    /// </summary>
    [XmlIgnore]
    public IList<SmartViewConfigItem> IListViewConfigItems => _assemblyViewConfigItems;

    /// <summary>
    ///     Gets or sets the detail view name settings.
    /// </summary>
    /// <value>
    ///     The detail view name settings.
    /// </value>
    public DetailViewNameModel DetailViewNameSettings
    {
        get => _detailViewNameSettings;
        set
        {
            // Filters the incoming settings' available items, then syncs the selected list so it
            // holds no entry that was just removed. A null value throws here.
            var availabelItems = value.AvailableItems;

            RemoveNonSmartViewDetailViewAvailableItems(ref availabelItems);
            value.AvailableItems = availabelItems;
            _detailViewNameSettings = value;
            _detailViewNameSettings.SynchronizeSelectedWithAvailabale();
        }
    }

    /// <summary>
    /// Replaces the item list with seven checked defaults in this order: Front, BottomOrFloor,
    /// Back, End, Bottom, GenericModel, DetailRight, plus a SummaryAssemblySheet sheet item. The
    /// flag properties keep their current values.
    /// </summary>
    public void InitDefault(Document doc)
    {
        _assemblyViewConfigItems = new ObservableCollection<SmartViewConfigItem>();
        _sheetConfig = new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.SummaryAssemblySheet, true,
            EnumHellper.GetDescription(RevitAssemblyViewType.SummaryAssemblySheet), doc);

        var isChecked = true;
        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.Front, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.Front)));

        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.BottomOrFloor, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.BottomOrFloor)));
        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.Back, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.Back)));
        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.End, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.End)));
        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.Bottom, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.Bottom)));
        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.GenericModel, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.GenericModel)));
        _assemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.DetailRight, isChecked,
            EnumHellper.GetDescription(RevitAssemblyViewType.DetailRight)));

        // Every default item starts with no section rotation.
        _assemblyViewConfigItems.ForEachExt(x => { x.ViewSectionRotationType = ViewSectionRotation.None; });
    }

    /// <summary>
    /// AssignViewTemplates has no catch, so an exception there stops the crop and view type steps;
    /// the other two swallow their own exceptions. AssignViewTemplates also creates any missing
    /// ViewTemplate that later code reads.
    /// </summary>
    public void SetAllViewTemplates(Document doc)
    {
        AssignViewTemplates(doc);
        AssignCropSettings(doc);
        AssignViewTypeTemplates(doc);
    }

    private void AssignCropSettings(Document doc)
    {
        try
        {
            // The crop candidate list is read from the document once and shared by every item.
            var allTemplates = Utils.GetViewsForCropSettings(doc);

            _assemblyViewConfigItems.ForEachExt(x =>
            {
                // SetDoc is applied only after the crop lists are set; an exception in either loop
                // leaves the remaining items unchanged.
                x.SetAllCropSettingsTemplates(allTemplates);
            });

            _assemblyViewConfigItems.ForEachExt(x => { x.SetDoc(doc); });
        }
        catch (Exception e)
        {
        }
    }

    private void AssignViewTemplates(Document doc)
    {
        // The floor-plan list is queried only when a BottomOrFloor item exists; otherwise it stays
        // empty and is never handed to an item.
        var allViewTemplates =
            InitAllViewTemplatesInner(doc, false);
        var allFloorViewTemplates = new List<ElementAndIdAndName>();
        if (_assemblyViewConfigItems.Any(x => x.AssemblieViewType == RevitAssemblyViewType.BottomOrFloor))
        {
            allFloorViewTemplates = InitAllViewTemplatesInner(doc, true);
        }

        var nullTemplates = _assemblyViewConfigItems.Where(x => x != null && x.ViewTemplate == null);

        if (nullTemplates != null)
        foreach (var viewConfigItem in nullTemplates)
        {
                // Each item without a view template gets a new one for its view type, so the next
                // loop can call SetAllViewTemplates on every item.
                viewConfigItem.ViewTemplate = new ViewTemplateConfigItem(viewConfigItem.AssemblieViewType);
        }

        _assemblyViewConfigItems.ForEachExt(x =>
        {
            // BottomOrFloor items receive only floor-plan templates; every other item receives the
            // general list.
            x.ViewTemplate.SetAllViewTemplates(doc, x.AssemblieViewType == RevitAssemblyViewType.BottomOrFloor ? allFloorViewTemplates : allViewTemplates,x.AssemblieViewType);
        });
    }

    /// <summary>
    /// Gives each item a view family type and a list of choices. Detail-kind items prefer "Detail
    /// View" types, BottomOrFloor items use floor-plan types, and the rest use all types. An Id of
    /// -1 is treated the same as no type.
    /// </summary>
    private void AssignViewTypeTemplates(Document doc)
    {
        try
        {

            var allTemplates =
                ViewTypeConfigItem.GetAllTemplatesInProject(doc, false);

        List<ElementAndIdAndName> customDetailViewTemplates = null;

        // This query is deferred and runs again each time it is enumerated, so once a detail item
        // receives a type below, the second loop no longer sees it as missing.
        var nullTemplates = _assemblyViewConfigItems.Where(x => x != null && (x.ViewTypeTemplate == null || x.ViewTypeTemplate.Id == -1));

        // Keeps only view family types whose family name is "Detail View"; the first one becomes
        // the default for Detail, DetailLeft, DetailRight and DetailBottom items that lack a type.
        var customDetailViewTemplatesTemp = allTemplates.Where(x => x.Elem is ViewFamilyType { FamilyName: "Detail View" })
            .ToList();
        if (customDetailViewTemplatesTemp is { Count: > 0 })
        {
            var eid = customDetailViewTemplatesTemp.FirstOrDefault().ElementID;
            foreach (var assemblyViewConfigItem in nullTemplates)
            {
                if (assemblyViewConfigItem.AssemblieViewType == RevitAssemblyViewType.Detail ||
                    assemblyViewConfigItem.AssemblieViewType == RevitAssemblyViewType.DetailLeft ||
                    assemblyViewConfigItem.AssemblieViewType == RevitAssemblyViewType.DetailRight ||
                    assemblyViewConfigItem.AssemblieViewType == RevitAssemblyViewType.DetailBottom)
                {
                    assemblyViewConfigItem.ViewTypeTemplate = new ViewTypeConfigItem(eid);
                }
            }

            // Kept so detail items are offered only detail types; if none exist it stays null and
            // the detail step below falls back to all types.
            customDetailViewTemplates = customDetailViewTemplatesTemp;
        }


            foreach (var viewConfigItem in nullTemplates)
            {
                if (viewConfigItem != null &&
                    (viewConfigItem.ViewTypeTemplate == null || viewConfigItem.ViewTypeTemplate.Id == -1))
                {
                    // BottomOrFloor items are skipped here because they get a floor-plan type
                    // further down.
                    if (viewConfigItem.AssemblieViewType != RevitAssemblyViewType.BottomOrFloor)
                    {
                        // If the type list is empty, FirstOrDefault returns null and this throws,
                        // which ends the method through the outer catch.
                        viewConfigItem.ViewTypeTemplate = new ViewTypeConfigItem(allTemplates.FirstOrDefault().ElementID);
                    }
                }
            }

            _assemblyViewConfigItems.Where(x =>
                    x.AssemblieViewType == RevitAssemblyViewType.Detail ||
                    x.AssemblieViewType == RevitAssemblyViewType.DetailLeft ||
                    x.AssemblieViewType == RevitAssemblyViewType.DetailRight ||
                    x.AssemblieViewType == RevitAssemblyViewType.DetailBottom)
                .ForEachExt(x => { x.ViewTypeTemplate.SetTemplates(customDetailViewTemplates??allTemplates, doc); });

            var floorPlans = _assemblyViewConfigItems
                .Where(x => x.AssemblieViewType == RevitAssemblyViewType.BottomOrFloor).ToList();

            if (floorPlans.Any())
            {
                // Floor-plan types are read straight from the document, because the general list
                // from GetAllTemplatesInProject is not filtered to them.
                var floorPlanViewTypes = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().Where(x => x.ViewFamily ==
                        ViewFamily.FloorPlan)
                    .ToList();


                var floorPlanViewTypesList =
                    new List<ElementAndIdAndName>();
                floorPlanViewTypes.ForEachExt(vt =>
                {
                    floorPlanViewTypesList.Add(new ElementAndIdAndName(vt, vt.Id, vt.GetFamilyAndTypeNameFromParameter()));
                });


                floorPlans.ForEachExt(x =>
                {
                    if (x.ViewTypeTemplate == null || x.ViewTypeTemplate.Id == -1)
                    {
                        // A floor item without a type takes the first floor-plan type; with no
                        // floor-plan types in the document this throws and the outer catch ends
                        // the method.
                        x.ViewTypeTemplate = new ViewTypeConfigItem(floorPlanViewTypesList.FirstOrDefault().ElementID);
                    }

                    x.ViewTypeTemplate.SetTemplates(floorPlanViewTypesList, doc);
                });
            }

            //the rest
            _assemblyViewConfigItems.Where(x =>
                x.ViewTypeTemplate.AllTemplates == null || x.ViewTypeTemplate.AllTemplates.Count == 0).ForEachExt(x =>
            {
                // Reached by items whose choice list is still empty, for example Front, End or
                // GenericModel, which no step above gave a list.
                x.ViewTypeTemplate.SetTemplates(allTemplates, doc);
            });
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Not called by GetConfig, so callers must run it themselves after loading. It fills each
    /// item's dimensioning templates from allTemplates and then its tagging configurations from
    /// allTemplatesTag, or from TaggingRepository when that argument is null.
    /// </summary>
    public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> allTemplates, Document doc,
        List<GuidAndName> allTemplatesTag = null)
    {
        try
        {
            _assemblyViewConfigItems.ForEachExt(x => { x.SetDoc(doc); });

            var nullDimensioningItems = _assemblyViewConfigItems.Where(x => x != null && x.DimensioningTemplateUnitDependent == null);

            if (nullDimensioningItems != null)
                foreach (var s in nullDimensioningItems)
                {
                    // Items with no dimensioning item get an empty one so the next loop can call
                    // SetAllTemplates on every item.
                    s.DimensioningTemplateUnitDependent = new DimensioningConfigItem();
                }


            _assemblyViewConfigItems.ForEachExt(x => { x.DimensioningTemplateUnitDependent.SetAllTemplates(allTemplates); }
                );

            // The allTemplates parameter is reused for the tagging list; past this line it no
            // longer holds the dimensioning templates.
            allTemplates = allTemplatesTag ?? TaggingRepository.GetAllTaggingConfigs();
            _assemblyViewConfigItems.ForEachExt(x => { x.SetDoc(doc); });
            _assemblyViewConfigItems.ForEachExt(x => { x.SetTaggingConfigurations(allTemplates); });
        }
        catch (Exception e)
        {
        }
    }


    /// <summary>
    /// Builds the view template choice list: named, non-schedule templates from the document,
    /// either all templates or only floor-plan ones, plus one "No Template" entry, sorted by name.
    /// </summary>
    public static List<ElementAndIdAndName> InitAllViewTemplatesInner(Document doc, bool floorPlanOnly = false)
    {
        var allViewTemplates = new List<ElementAndIdAndName>();
        var viewTemplates = floorPlanOnly
            ? ViewUtils.GetViewFloorPlanTemplatesInDocument(doc)
            : ViewUtils.GetViewTemplatesInDocument(doc);
        if (viewTemplates is { Count: > 0 })
        {
            foreach (var currentViewTemplate in viewTemplates)
            {
                if (!string.IsNullOrWhiteSpace(currentViewTemplate.Name) &&
                    currentViewTemplate is not ViewSchedule)
                {
                    allViewTemplates.Add(new ElementAndIdAndName(currentViewTemplate));
                }
            }
        }

        // Entries with an invalid id are dropped before the "No Template" entry is added, because
        // that entry itself uses InvalidElementId and would otherwise be removed.
        allViewTemplates.RemoveAll(x => x.ElementID == ElementId.InvalidElementId);

        allViewTemplates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId,
            Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));

        // Sorting also places the "No Template" entry by its localized caption, so its position in
        // the list depends on the active language.
        allViewTemplates = allViewTemplates.OrderBy(x => x.Name).ToList();
        return allViewTemplates;
    }

    /// <summary>
    /// Writes this config as XML and returns false if any exception occurs, true otherwise. In
    /// separate mode with DUT set to IMPERIAL, the path is the tool folder plus \Imperial\ and the
    /// file name; with any other unit it uses \Metric\.
    /// </summary>
    public bool Persist()
    {
        try
        {
            if (ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                var path = ApplicationData.GetApplicationDataAndToolFolder() +
                           @$"\Metric\{_configFileName}";
                if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                {
                    path = ApplicationData.GetApplicationDataAndToolFolder() +
                           @$"\Imperial\{_configFileName}";
                }


                ApplicationData.SerializeXmlWithPath(this, path);
            }
            else
            {
                ApplicationData.SerializeXml(this, _configFileName);
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies the same Metric or Imperial folder rule to any file name; Persist and GetConfig
    /// build their own paths inline instead of calling it.
    /// </summary>
    public static string GetPathToMetricImperial(string fileName)
    {
        var path = ApplicationData.GetApplicationDataAndToolFolder() +
                   @$"\Metric\{fileName}";
        if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
        {
            path = ApplicationData.GetApplicationDataAndToolFolder() +
                   @$"\Imperial\{fileName}";
        }

        return path;
    }
    /// <summary>
    /// Returns a config ready for use and never returns null. It tries the user file first, then a
    /// library path read from ConfigAppDomain, and finally defaults; whichever it gets then passes
    /// through PostGet and SetAllViewTemplates.
    /// </summary>
    public static SmartViewConfig GetConfig(Document doc)
    {
        try
        {
            SmartViewConfig fromXml = null;
            if (ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                var path = ApplicationData.GetApplicationDataAndToolFolder() + @"\Metric\AssemblyViewsConfig.xml";
                if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                {
                    path = ApplicationData.GetApplicationDataAndToolFolder() +
                           @"\Imperial\AssemblyViewsConfig.xml";
                }

                // The result is used only if it is a SmartViewConfig; null or any other type
                // leaves fromXml null and triggers the library fallback.
                fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), path) as SmartViewConfig;
                if (fromXml == null)
                {
                    try
                    {
                        path = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.4MG.LibraryPathFull", "") +
                               @"\AssemblyViewsConfig.xml";

                        fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), path) as SmartViewConfig;
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), _configFileName) as SmartViewConfig;
                if (fromXml == null)
                {
                    try
                    {
                        // This value is joined directly to "Metric\..." with no separator added,
                        // so the configured path must end with one.
                        var path = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.4MG.LibraryPath", "") +
                                   @"Metric\AssemblyViewsConfig.xml";

                        fromXml = ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), path) as SmartViewConfig;
                    }
                    catch
                    {
                    }
                }
            }

            if (fromXml != null)
            {
                try
                {
                    // Each loaded item gets the document before template assignment; a failure
                    // here is ignored and loading continues.
                    fromXml.AssemblyViewConfigItems.ForEachExt(x =>
                    {
                        x.SetDoc(doc);
                    });
                }
                catch
                {
                }

                PostGet(fromXml, doc);

                fromXml.SetAllViewTemplates(doc);
                return fromXml;
            }
        }
        catch
        {
        }

        // Reached when no file could be read or an exception escaped the loading code; the
        // defaults then go through the same PostGet and template steps as a loaded config.
        var config = new SmartViewConfig();
        config.InitDefault(doc);

        PostGet(config, doc);

        config.SetAllViewTemplates(doc);


        return config;
    }

    public static void PostGet(SmartViewConfig fromXml, Document doc)
    {
        try
        {
            var items = fromXml.AssemblyViewConfigItems.ToList().FindAll(x => false);

            foreach (var viewConfigItem in items)
            {
                fromXml.AssemblyViewConfigItems.Add(viewConfigItem);
            }

            // Trims surrounding whitespace from each item's ViewName. A null ViewName throws and
            // the catch skips trimming for the remaining items.
            fromXml.AssemblyViewConfigItems.ForEachExt(x =>
            {
                if (x != null)
                {
                    x.ViewName = x.ViewName.Trim();
                }
            });
        }
        catch
        {
        }
    }

    [XmlIgnore]
    public string GroupName
    {
        // Always "Assembly"; the setter discards values, so XML or callers cannot change it. TAG
        // returns the same value.
        get => "Assembly";
        set { }
    }

    [XmlIgnore]
    public bool IsVisible
    {
        get => _isVisible;
        set => _isVisible = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// tag within plugin (not enumerator but as convinient)
    /// </summary>
    [XmlIgnore]
    public string TAG
    {
        get => GroupName;
        set { }
    }

    /// <summary>
    ///     Gets or sets the display name used in ribbon buttons and UIes.
    /// </summary>
    /// <value>The name of the display.</value>
    public string DisplayName { get; set; }

    /// <summary>
    ///     Studs types item
    /// </summary>
    /// <value>The type of the studs.</value>
    public StudType StudsType
    {
        get => _studsType;
        set => _studsType = value;
    }

    /// <summary>
    /// Plain flags such as this one do not raise PropertyChanged, so bound UI updates only for the
    /// properties that call OnPropertyChanged.
    /// </summary>
    public bool FlipFrontView
    {
        get => _flipFrontView;
        set => _flipFrontView = value;
    }

    public bool InsertGravityPoint
    {
        get => _insertGravityPoint;
        set => _insertGravityPoint = value;
    }

    public bool ReverseFrontBackViews
    {
        get => _reverseFrontBackViews;
        set
        {
            _reverseFrontBackViews = value;
            OnPropertyChanged("ReverseFrontBackViews");
        }
    }


    public bool ReverseFloorTopBottomViews
    {
        get => _reverseFloorTopBottomViews;
        set
        {
            _reverseFloorTopBottomViews = value;
            OnPropertyChanged("ReverseFloorTopBottomViews");
        }
    }

    public bool ReverseGenericModelTopBottomViews
    {
        get => _reverseGenericModelTopBottomViews;
        set
        {
            _reverseGenericModelTopBottomViews = value;
            OnPropertyChanged("ReverseGenericModelTopBottomViews");
        }
    }

    [XmlIgnore]
    public double CropViewExtensionFactor
    {
        get => _cropViewExtensionFactor;
        set => _cropViewExtensionFactor = value;
    }

    [XmlIgnore]
    public int CropViewNumberOfDiemnsions
    {
        get => _cropViewNumberOfDiemnsions;
        set => _cropViewNumberOfDiemnsions = value;
    }

    public bool TagWithLeaders
    {
        get => _tagWithLeaders;
        set => _tagWithLeaders = value;
    }

    public bool IsolateSelected
    {
        get => _isolateSelected;
        set
        {
            // Turning isolation off also clears DimensionIsolatedElement. Together with the setter
            // below, this keeps that flag false whenever DimensionIsolatedElementVisibility
            // becomes false through either setter.
            _isolateSelected = value;

            if (!_isolateSelected)
            {
                DimensionIsolatedElement = false;
                OnPropertyChanged(nameof(DimensionIsolatedElement));
            }

            OnPropertyChanged(nameof(DimensionIsolatedElementVisibility));
        }
    }

    public bool IsolateSelectedCategories
    {
        get => _isolateSelectedCategories;
        set
        {
            _isolateSelectedCategories = value;

            // Isolating by category hides the dimension option, so the flag is cleared when this
            // turns on.
            if (_isolateSelectedCategories)
            {
                DimensionIsolatedElement = false;
                OnPropertyChanged(nameof(DimensionIsolatedElement));
            }

            OnPropertyChanged(nameof(DimensionIsolatedElementVisibility));
        }
    }


    /// <summary>
    /// Used internally - when only is selected
    /// </summary>
    public bool IgnoreIdentical { get; set; }

    /// <summary>
    /// Dim isoloated element if IsolateSelected only is set
    /// and IsolateSelectedCategories is false
    /// </summary>
    public bool DimensionIsolatedElement { get; set; }

    /// <summary>
    /// True only when IsolateSelected is on and IsolateSelectedCategories is off; it is recomputed
    /// on each read and is not stored.
    /// </summary>
    [XmlIgnore]
    public bool DimensionIsolatedElementVisibility =>
        IsolateSelected && !IsolateSelectedCategories;

    public bool IncludeHostedElements
    {
        get => _includeHostedElements;
        set => _includeHostedElements = value;
    }

    public bool CropRegionVisible
    {
        get => _cropRegionVisible;
        set => _cropRegionVisible = value;
    }

    public bool ExtendViewers
    {
        get => _extendViewers;
        set
        {
            _extendViewers = value;

            // Keeps ExtendViewers and ShrinkViewers mutually exclusive. Setting this true while
            // ShrinkViewers is true calls the ShrinkViewers setter with false, and that setter
            // does not call back because its value is false.
            if (value && ShrinkViewers)
            {
                ShrinkViewers = false;
            }

            OnPropertyChanged("ExtendViewers");
        }
    }

    public bool ShrinkViewers
    {
        get => _shrinkViewers;
        set
        {
            _shrinkViewers = value;

            // The mirror of the ExtendViewers rule: turning shrink on turns extend off.
            if (value && ExtendViewers)
            {
                ExtendViewers = false;
            }

            OnPropertyChanged("ShrinkViewers");
        }
    }

    public bool RotateViews90
    {
        get => _rotateViews90;
        set => _rotateViews90 = value;
    }

    public ViewSectionRotation ViewSectionRotationType
    {
        get => _viewSectionRotationType;
        set
        {
            _viewSectionRotationType = value;
            // The stored value can differ from the assigned one, because it passes through
            // MigrateMinusRotate180IfNeeded; this also runs when XML sets the property on load.
            _viewSectionRotationType = ViewSectionRotationExtensions.MigrateMinusRotate180IfNeeded(_viewSectionRotationType);
            OnPropertyChanged("ViewSectionRotationType");
        }
    }

    public bool CreateDetailViewsOnlyForPrimaryAssembly
    {
        get => _createDetailViewsOnlyForPrimaryAssembly;
        set => _createDetailViewsOnlyForPrimaryAssembly = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [create detail views later with other command].
    /// </summary>
    /// <value><c>true</c> if [create detail views later with other command]; otherwise, <c>false</c>.</value>
    public bool CreateDetailViewsLaterWithOtherCommand
    {
        get => _createDetailViewsLaterWithOtherCommand;
        set => _createDetailViewsLaterWithOtherCommand = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [persist configuration assembly was created with].
    /// </summary>
    /// <value><c>true</c> if [persist configuration assembly was created with]; otherwise, <c>false</c>.</value>
    public bool PersistConfigurationAssemblyWasCreatedWith
    {
        get => _persistConfigurationAssemblyWasCreatedWith;
        set => _persistConfigurationAssemblyWasCreatedWith = value;
    }


    public bool IncludeOpeningsToAssembly
    {
        get => _includeOpeningsToAssembly;
        set => _includeOpeningsToAssembly = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [lock3 d views]. (lock will not replace them when you refresh 3d view)
    /// </summary>
    /// <value><c>true</c> if [lock3 d views]; otherwise, <c>false</c>.</value>
    public bool Lock3DViews { get; set; } = false;

    /// <summary>
    /// Gets or sets a value indicating whether [sync3 d views orientation from template].
    /// </summary>
    /// <value>
    /// <c>true</c> if [sync3 d views orientation from template]; otherwise, <c>false</c>.
    /// </value>
    public bool Sync3DViewsOrientationFromTemplate { get; set; } = false;

    public bool MoveSectionsBetweenAssemblieAndFirstDiemnsionInFrontView { get; set; } = false;

    public bool PlaceSpotDimensionsInFrontView { get; set; } = false;

    public void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// In framing tool mode with a non-null view, the lookup goes through the view's persisted
    /// AssemblyViewInfo and CreateFreeView is not checked. Otherwise it returns the first item that
    /// UniqueComparer matches to the view and that has CreateFreeView set. It returns null when
    /// nothing matches or an exception occurs.
    /// </summary>
    public SmartViewConfigItem GetViewConfigItem(View v)
    {
        try
        {
            if (UniqueComparer.IsFramingTool && v != null)
            {
                return GetViewParameters(AssemblyViewInfo.GetPersisted(v), v);
            }

            foreach (var viewConfigItem in AssemblyViewConfigItems)
            {
                if (UniqueComparer.IsEqual(viewConfigItem, v) && viewConfigItem.CreateFreeView)
                {
                    return viewConfigItem;
                }
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public IViewConfigItem GetIViewParameters(View v)
    {
        return GetViewConfigItem(v);
    }

    /// <summary>
    /// With a single match, that item is returned without looking at templates. With several
    /// matches, the first whose ViewTemplateID equals the persisted template id wins. For example,
    /// two Front items with template ids 10 and 20 and a persisted id of 20 give the second item.
    /// It returns null when viewInfo is null, nothing matches or no template id matches.
    /// </summary>
    private SmartViewConfigItem GetViewParameters(AssemblyViewInfo viewInfo, View v)
    {
        try
        {
            if (viewInfo != null)
            {
                var viewsWithSameName =
                    AssemblyViewConfigItems.ToList().FindAll(x => UniqueComparer.IsEqual(x, v));

                if (viewsWithSameName.Any())
                {
                    if (viewsWithSameName.Count == 1)
                    {
                        return viewsWithSameName.First();
                    }

                    var byTemplate = viewsWithSameName.FindAll(x =>
                        x.ViewTemplate != null &&
                        x.ViewTemplate.ViewTemplateID == viewInfo.ViewTemplateId);

                    if (byTemplate.Any())
                    {
                        return byTemplate.First();
                    }
                }
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Marks and reports pairs of items that the UniqueComparer comparer treats as equal and that
    /// share a view template id, since GetViewParameters could not tell such pairs apart. It
    /// returns false after a warning when any pair is found, and true when none is found or an
    /// exception occurs.
    /// </summary>
    public bool IsAllItemsUniquelyComparable()
    {
        try
        {
            var comparer = UniqueComparer.GetComparer();

            // Flags are reset first so that marks from an earlier run do not persist.
            AssemblyViewConfigItems.ForEachExt(x => { x.IsDuplicateConfigItem = false; });

            var hasIncompos = false;
            for (var index = 0; index < AssemblyViewConfigItems.Count; index++)
            {
                SmartViewConfigItem assemblyViewConfigItem = AssemblyViewConfigItems[index];
                // An item already marked as a duplicate is skipped as the outer item, because its
                // pairs with earlier items were already marked. With three matching items A, B and
                // C, only A's pass compares and marks all of them. Items without CreateFreeView
                // and hardware types are never compared.
                if (assemblyViewConfigItem.IsDuplicateConfigItem == true ||
                    !assemblyViewConfigItem.CreateFreeView | assemblyViewConfigItem.AssemblieViewType is
                        RevitAssemblyViewType.AssemblyHardware
                        or RevitAssemblyViewType.SummaryHardware)
                {
                    continue;
                }

                // Compares each pair once by starting after the outer index; the cost grows with
                // the square of the item count.
                for (var i = index + 1; (i < AssemblyViewConfigItems.Count); i++)
                {
                    var otherItem = AssemblyViewConfigItems[i];
                    if ((!otherItem.CreateFreeView) |
                        otherItem.AssemblieViewType is RevitAssemblyViewType.AssemblyHardware
                            or RevitAssemblyViewType.SummaryHardware)
                    {
                        continue;
                    }

                    if (comparer
                        (otherItem, assemblyViewConfigItem, null)
                        && assemblyViewConfigItem.ViewTemplate.ViewTemplateID ==
                        otherItem.ViewTemplate.ViewTemplateID
                       )
                    {
                        hasIncompos = true;
                        otherItem.IsDuplicateConfigItem = true;
                        assemblyViewConfigItem.IsDuplicateConfigItem = true;
                    }
                }
            }

            if (hasIncompos)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageConfigurationContainsDuplicateItemsSmartViews",
                    "Configuration contains duplicate items!" +
                    "\n\nSame views must have different View templates."),
                    System.Windows.Forms.MessageBoxIcon.Warning, true, false);

                return false;
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// A null host gives false; otherwise the decision is made on the host's ParentHost element.
    /// </summary>
    public bool GetReverseFrontBackViews(FramingHost frameHost)
    {
        return frameHost != null && GetReverseFrontBackViews(frameHost.ParentHost);
    }

    public bool GetReverseFrontBackViews(Element frameHost)
    {
        // Reversal applies only when the flag is set and the host element is a Wall; any other
        // element type gives false.
        return ReverseFrontBackViews && frameHost is Wall;
    }
}
