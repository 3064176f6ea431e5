/*
 * Stores the user's assembly view settings as an ordered list of per-view configuration items plus
 * global options, and saves them to or loads them from an XML file in the application data folder.
 * GetConfig tries the user file first, then a library copy, then built-in defaults. It then binds
 * each item to the document, moves sheet items to the end through PostGet, and fills each item's
 * template choices through SetAllViewTemplates. Tag, dimensioning and tagging choices are filled
 * by separate calls that expect the item list to exist. Paired boolean setters keep mutually
 * exclusive options consistent and raise PropertyChanged so a bound UI refreshes.
 * IsAllItemsUniquelyComparable and CheckSheetTemplates reject a configuration in which two enabled
 * items would produce the same view, showing a warning and returning false.
 */
using Ac.Mui;
using GarveDex.CollectionExtensions;
using GarveDex.ProgressBar;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using GarveDex.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dependencies = GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model.DetailViewNameModel;
using GarveDex.ElementUtils;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
    using System.Xml.Serialization;

    

    /// <summary>
    /// The item list is typed by its base class, so XmlInclude is needed for XmlSerializer to write
    /// and read the AssemblyViewSheetConfigItem entries mixed into AssemblyViewConfigItems.
    /// </summary>
    [XmlInclude(typeof(AssemblyViewSheetConfigItem))]
    public class AssemblyViewConfig : IRuleParameterExtendedProvider, INotifyPropertyChanged, IViewConfig
    {
        /// <summary>
        /// A bare file name. Persist and GetConfig resolve it against the application data folder,
        /// optionally inside a Metric or Imperial subfolder, and GetConfig also uses it against the
        /// library path when no user file loads.
        /// </summary>
        private static string _configFileName = "AssemblyViewsConfig.xml";

        /// <summary>
        /// When true, Persist and GetConfig read and write a separate file per unit system, chosen
        /// by GLOBAL_PARAMETERS.DUT. When false, one file in the application data root is shared by
        /// both unit systems.
        /// </summary>
        public static bool ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;

        /// <summary>
        /// Marked XmlIgnore so the Revit document is not written to the configuration file. The
        /// items get the document through SetDoc instead.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.DB.Document Doc;

        /// <summary>
        /// An ordered list in which PostGet keeps every sheet item after all other items.
        /// Validation, template filling and view lookup all walk this list.
        /// </summary>
        private List<AssemblyViewConfigItem> _assemblyViewConfigItems;

        /// <summary>
        /// This sheet item is kept apart from the list. InitDefault creates it as its own instance,
        /// separate from the sheet item it adds to the list, so changing one does not change the
        /// other.
        /// </summary>
        private AssemblyViewSheetConfigItem _sheetConfig;

        private bool _flipFrontView;

        private bool _createDetailViewsOnlyForPrimaryAssembly;

        private bool _alwaysCalculateRebarMass;

        private bool _insertGravityPoint;

        private bool _reverseFrontBackViews;

        private bool _leaveAssemblyOriginAsItIs;

        private bool _reverseFloorTopBottomViews;

        private bool _reverseGenericModelTopBottomViews;

        /// <summary>
        /// The initializer gives a non-null model when the XML holds no element for it. An assigned
        /// model goes through the setter's synchronisation.
        /// </summary>
        private DetailViewNameModel _detailViewNameSettings = new DetailViewNameModel();

        /// <summary>
        /// Defaults to true, so a fresh or default configuration defers detail views unless the
        /// user turns this off.
        /// </summary>
        private bool _createDetailViewsLaterWithOtherCommand = true;

        private bool _persistConfigurationAssemblyWasCreatedWith = true;

        private bool _includeOpeningsToAssembly;

        /// <summary>
        /// INVALID until a stud type is chosen or loaded.
        /// </summary>
        private StudType _studsType = StudType.INVALID;

        private bool _rotateViews90;

        private ViewSectionRotation _viewSectionRotationType;
        private SheetViewAlignmentPosition _sheetViewAlignmentPosition;

        private bool _tagWithLeaders;

        /// <summary>
        /// Not persisted. The IncludeInAssembly setter recomputes it whenever the inclusion mode
        /// changes, and IncludeOpeningsToAssemblyXaml reads it to hide the openings choice while it
        /// is false.
        /// </summary>
        [XmlIgnore]
        public bool IncludeOpeningsToAssemblyIsEnabled { get; set; } = true;

        /// <summary>
        /// The public properties for this field and the next are XmlIgnore, so these initializer
        /// values, 1.5 and 2, are what every loaded or new configuration starts with.
        /// </summary>
        private double _cropViewExtensionFactor = 1.5;

        private int _cropViewNumberOfDiemnsions = 2;

        private bool _extendViewers;

        private bool _shrinkViewers;

        /// <summary>
        /// Set only while FixEqualViewConfigItems renumbers duplicates. Any call to
        /// IsAllItemsUniquelyComparable made while it is set skips the duplicate scan and goes
        /// straight to the sheet template check.
        /// </summary>
        private bool FixingViewNumbersActive;

        private bool _isVisible = true;

        /// <summary>
        /// The default, NestedAndHostedFamilies, is not one of the two modes
        /// DontIncludeOpeningsToAssembly excludes. That matches IncludeOpeningsToAssemblyIsEnabled
        /// starting as true.
        /// </summary>
        private IncludeInAssemblyType _includeInAssemblyType = IncludeInAssemblyType.NestedAndHostedFamilies;
        public AssemblyViewSheetConfigItem SheetConfig
        {
            get
            {
                return this._sheetConfig;
            }
            set
            {
                this._sheetConfig = value;
            }
        }

        public List<AssemblyViewConfigItem> AssemblyViewConfigItems
        {
            get
            {
                return this._assemblyViewConfigItems;
            }
            set
            {
                this._assemblyViewConfigItems = value;
            }
        }
        /// <summary>
        /// Assigning a model, including the assignment XmlSerializer makes while loading, runs
        /// SynchronizeSelectedWithAvailabale so the model's selections are reconciled with what it
        /// offers before anyone reads it.
        /// </summary>
        public DetailViewNameModel DetailViewNameSettings
        {
            get
            {
                return this._detailViewNameSettings;
            }
            set
            {
                this._detailViewNameSettings = value;
                this._detailViewNameSettings.SynchronizeSelectedWithAvailabale();
            }
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It leaves the item list and sheet
        /// item null until deserialization or InitDefault fills them, so use GetConfig to obtain a
        /// usable instance.
        /// </summary>
        public AssemblyViewConfig()
        {
        }

        /// <summary>
        /// Builds the fifteen default items. Four section views start hidden. The east and west
        /// elevations, one sheet plan, front, back and 3D views start visible. Five schedule slots
        /// start hidden. The sheet item is inserted seventh, but GetConfig runs PostGet afterwards,
        /// which moves it to the end.
        /// </summary>
        private void InitDefault(Autodesk.Revit.DB.Document doc)
        {
            this._assemblyViewConfigItems = new List<AssemblyViewConfigItem>();
            this._sheetConfig = new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.SheetPlanView, true, EnumHellper.GetDescription(RevitAssemblyViewType.SheetPlanView), doc, null, false);
            bool isVisible = false;
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.SectionView1, isVisible, EnumHellper.GetDescription(RevitAssemblyViewType.SectionView1), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.SectionView2, isVisible, EnumHellper.GetDescription(RevitAssemblyViewType.SectionView2), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.SectionView3, isVisible, EnumHellper.GetDescription(RevitAssemblyViewType.SectionView3), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.SectionView4, isVisible, EnumHellper.GetDescription(RevitAssemblyViewType.SectionView4), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.EastElevationView, true, EnumHellper.GetDescription(RevitAssemblyViewType.EastElevationView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.WestElevationView, true, EnumHellper.GetDescription(RevitAssemblyViewType.WestElevationView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.SheetPlanView, true, EnumHellper.GetDescription(RevitAssemblyViewType.SheetPlanView), doc, null, false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.FrontView, true, EnumHellper.GetDescription(RevitAssemblyViewType.FrontView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.BackView, true, EnumHellper.GetDescription(RevitAssemblyViewType.BackView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.View3D, true, EnumHellper.GetDescription(RevitAssemblyViewType.View3D), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ScheduleView, false, EnumHellper.GetDescription(RevitAssemblyViewType.ScheduleView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ScheduleView, false, EnumHellper.GetDescription(RevitAssemblyViewType.ScheduleView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ScheduleView, false, EnumHellper.GetDescription(RevitAssemblyViewType.ScheduleView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ScheduleView, false, EnumHellper.GetDescription(RevitAssemblyViewType.ScheduleView), false));
            this._assemblyViewConfigItems.Add(new AssemblyViewConfigItem(RevitAssemblyViewType.ScheduleView, false, EnumHellper.GetDescription(RevitAssemblyViewType.ScheduleView), false));
        }

        /// <summary>
        /// Fills the choices in a fixed order: view templates, then view type templates, then title
        /// block ids for sheet items. Each step catches its own errors, so one failing step does
        /// not stop the others.
        /// </summary>
        public void SetAllViewTemplates(Autodesk.Revit.DB.Document doc)
        {
            this.GetViewTemplates(doc);
            this.GetViewTypeTemplates(doc);
            this.RefreshTitleBlockIds(doc);
        }
        /// <summary>
        /// Only sheet items carry a title block. The loop runs inside one try block, so an
        /// exception from one sheet stops the refresh for the sheets after it without any notice.
        /// </summary>
        private void RefreshTitleBlockIds(Document doc)
        {
            try
            {
                List<AssemblyViewConfigItem> sheetItems = this._assemblyViewConfigItems.Where((AssemblyViewConfigItem x) => x is AssemblyViewSheetConfigItem).ToList<AssemblyViewConfigItem>();
                foreach (AssemblyViewConfigItem item in sheetItems)
                {
                    (item as AssemblyViewSheetConfigItem).GetTitleBlockId(doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives every item a ViewTemplate placeholder of its own view type before the ForEach
        /// runs. The ForEach then has each item choose from one shared template list, built once
        /// per call through the cache.
        /// </summary>
        private void GetViewTemplates(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                List<ElementAndIdAndName> allTemplates = new List<ElementAndIdAndName>();
                allTemplates = InitAllViewTemplates(doc);
                IEnumerable <AssemblyViewConfigItem> items = (from x in this._assemblyViewConfigItems
                                                              where x != null && x.ViewTemplate == null
                                                              select x);
                if (items != null)
                {
                    foreach (AssemblyViewConfigItem item in items)
                    {
                        item.ViewTemplate = new ViewTemplateConfigItem(item.AssemblieViewType, null, false);
                    }
                }
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.ViewTemplate.SetAllViewTemplates(doc, allTemplates, x.AssemblieViewType);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works like GetViewTemplates but for view type templates. Items without one get an
        /// InvalidElementId placeholder, and every item then picks from the project list, which
        /// includes smart templates because of useSmartTemplates: true.
        /// </summary>
        private void GetViewTypeTemplates(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                List<ElementAndIdAndName> allTemplates = ViewTypeConfigItem.GetAllTemplatesInProject(doc, useSmartTemplates: true);
                foreach (AssemblyViewConfigItem item in (from x in this._assemblyViewConfigItems
                                                         where x != null && x.ViewTypeTemplate == null
                                                         select x).ToList())
                {
                    item.ViewTypeTemplate = new ViewTypeConfigItem(ElementId.InvalidElementId);
                }
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.ViewTypeTemplate.SetTemplates(allTemplates, doc);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each item has three tag template slots. Any empty slot gets an InvalidElementId
        /// placeholder, then every slot picks from the same list of tag templates in the document.
        /// An exception anywhere ends the remaining work silently.
        /// </summary>
        public void SetAllTagTemplates(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                List<ElementAndIdAndName> allTemplates = TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc);
                IEnumerable <AssemblyViewConfigItem> items = (from x in this._assemblyViewConfigItems
                                                              where x != null && (x.TagTemplate == null || x.TagTemplateSecond == null || x.TagTemplateThird == null)
                                                              select x);
                if (items != null)
                {
                    foreach (AssemblyViewConfigItem item in items)
                    {
                        if (item.TagTemplate == null)
                        {
                            item.TagTemplate = new TagTemplateConfigItem(ElementId.InvalidElementId);
                        }
                        if (item.TagTemplateSecond == null)
                        {
                            item.TagTemplateSecond = new TagTemplateConfigItem(ElementId.InvalidElementId);
                        }
                        if (item.TagTemplateThird == null)
                        {
                            item.TagTemplateThird = new TagTemplateConfigItem(ElementId.InvalidElementId);
                        }
                    }
                }
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.TagTemplate.SetAllTemplates(allTemplates, doc);
                });
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.TagTemplateSecond.SetAllTemplates(allTemplates, doc);
                });
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.TagTemplateThird.SetAllTemplates(allTemplates, doc);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects the lists for the overload below. Dimensioning configurations are read from the
        /// document only outside smart assembly mode, because the smart path reads its own from
        /// SmartAssembliesCache and ignores this list.
        /// </summary>
        public void SetAllDimensioningAndTaggingTemplates(Autodesk.Revit.DB.Document doc)
        {
            List<GuidAndName> allTemplatesDim = new List<GuidAndName>();
            if (!GLOBAL_SETTINGS.IsSmartAssemblies)
            {
                allTemplatesDim = DimensioningConfigItem.GetAllDimensioningConfigs(doc);
            }
            List<GuidAndName> allTemplatesTag = TaggingRepository.GetAllTaggingConfigs();
            SetAllDimensioningAndTaggingTemplates(allTemplatesDim, doc, allTemplatesTag);
        }

        /// <summary>
        /// In smart assembly mode, each item gets a new combobox view model wrapping its current
        /// SmartDimensionsConfiguration, filled from the cache. Otherwise the item's
        /// DimensioningTemplate chooses from allTemplatesDim. Every item is then given the
        /// document, and only after that its tagging configurations.
        /// </summary>
        public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> allTemplatesDim, Autodesk.Revit.DB.Document doc, List<GuidAndName> allTemplatesTag = null)
        {
            try
            {
                if (GLOBAL_SETTINGS.IsSmartAssemblies)
                {
                    this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                    {
                        x.SmartDimensionsConfigurationVm = new global::GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM.SmartDimensionsConfigurationComboboxVm(x.SmartDimensionsConfiguration);
                        x.SmartDimensionsConfigurationVm.Init(SmartAssembliesCache.GetAllDimensioningConfigsLightV2(null));
                    });
                }
                else
                {
                    this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                    {
                        x.DimensioningTemplate.SetAllTemplates(allTemplatesDim);
                    });
                }
                // A null tagging list, the default value of the optional parameter, is loaded from
                // TaggingRepository here, so callers may pass only the dimensioning list.
                allTemplatesTag = allTemplatesTag ?? TaggingRepository.GetAllTaggingConfigs();
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.SetDoc(doc);
                });
                this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.SetTaggingConfigurations(allTemplatesTag);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// The cache key is a fixed constant and does not depend on doc. The factory builds the
        /// list through InitAllViewTemplatesInner for the document passed in.
        /// </summary>
        public static List<ElementAndIdAndName> InitAllViewTemplates(Autodesk.Revit.DB.Document doc)
        {
            return CacheManager.Get(WorkshopCache.AllViewTemplatesKey, () => InitAllViewTemplatesInner(doc));
        }

        /// <summary>
        /// Merges named view templates, schedule templates, legends and sheet templates into one
        /// list. It then drops every InvalidElementId entry, adds exactly one localized "No
        /// Template" entry with InvalidElementId, and sorts the whole list by name. The removal
        /// must come before the add, or the RemoveAll would delete the placeholder too.
        /// </summary>
        public static List<ElementAndIdAndName> InitAllViewTemplatesInner(Autodesk.Revit.DB.Document doc)
        {
            List<ElementAndIdAndName> allTemplates = new List<ElementAndIdAndName>();
            List<View> allViewTemplates = doc.GetViewTemplatesInDocument();
            if (allViewTemplates != null && allViewTemplates.Count > 0)
            {
                foreach (View current in allViewTemplates)
                {
                    // Templates with a blank or whitespace name are skipped and never appear as a
                    // choice.
                    if (!string.IsNullOrWhiteSpace(current.Name))
                    {
                        allTemplates.Add(new ElementAndIdAndName(current));
                    }
                }
            }
            List<ElementAndIdAndName> allScheduleTemplates = ScheduleTemplateConfigItem.GetAllTemplatesInProject(doc, false);
            allTemplates.AddRange(allScheduleTemplates);
            List<ElementAndIdAndName> allLegendTemplates = LegendConfigItem.GetAllLegendsInProject(doc, false);
            allTemplates.AddRange(allLegendTemplates);
            SheetTemplateConfigItem sheetTemplateConfig = new SheetTemplateConfigItem();
            sheetTemplateConfig.Init(doc, false);
            allTemplates.AddRange(sheetTemplateConfig.AllTemplates);
            // Clears any InvalidElementId entries the sub-lists brought in, so the entry added on
            // the next line is the only one with that id.
            allTemplates.RemoveAll((ElementAndIdAndName x) => x.ElementID == ElementId.InvalidElementId);
            allTemplates.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            allTemplates = allTemplates.OrderBy((ElementAndIdAndName x) => x.Name).ToList();
            return allTemplates;
        }

        /// <summary>
        /// Saves the whole object as XML. In per-unit mode it uses the Imperial subfolder when DUT
        /// is IMPERIAL and the Metric subfolder otherwise. In shared mode it uses the root file.
        /// Serialization errors are swallowed, so a failed save is not reported.
        /// </summary>
        public void Persist()
        {
            try
            {
                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    string fileName = ApplicationData.GetApplicationDataAndToolFolder() + "\\Metric\\" + AssemblyViewConfig._configFileName;
                    if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                    {
                        fileName = ApplicationData.GetApplicationDataAndToolFolder() + "\\Imperial\\" + AssemblyViewConfig._configFileName;
                    }
                    ApplicationData.SerializeXmlWithPath(this, fileName);
                }
                else
                {
                    ApplicationData.SerializeXml(this, AssemblyViewConfig._configFileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the same folder rule as Persist to any file name. For example, "x.xml" becomes
        /// the tool folder plus "\Imperial\x.xml" when the display unit is IMPERIAL, and the tool
        /// folder plus "\Metric\x.xml" for any other unit.
        /// </summary>
        public static string GetPathToMetricImperial(string fileName)
        {
            string path = ApplicationData.GetApplicationDataAndToolFolder() + "\\Metric\\" + fileName;
            if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
            {
                path = ApplicationData.GetApplicationDataAndToolFolder() + "\\Imperial\\" + fileName;
            }
            return path;
        }

        /// <summary>
        /// Lookup order in per-unit mode is the unit-specific user file, then the full library path
        /// followed by a backslash and the file name. In shared mode it is the root user file, then
        /// the library path followed by "Metric\" and the file name. That library value gets no
        /// added separator, so it must end with one.
        /// </summary>
        public static AssemblyViewConfig GetConfig(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                AssemblyViewConfig fromXml = null;
                if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                {
                    string fileName = ApplicationData.GetApplicationDataAndToolFolder() + "\\Metric\\" + AssemblyViewConfig._configFileName;
                    if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                    {
                        fileName = ApplicationData.GetApplicationDataAndToolFolder() + "\\Imperial\\" + AssemblyViewConfig._configFileName;
                    }
                    fromXml = (ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), fileName) as AssemblyViewConfig);
                    if (fromXml == null)
                    {
                        try
                        {
                            fileName = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.4MG.LibraryPathFull", "") + "\\" + AssemblyViewConfig._configFileName;
                            fromXml = (ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), fileName) as AssemblyViewConfig);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    fromXml = (ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), AssemblyViewConfig._configFileName) as AssemblyViewConfig);
                    if (fromXml == null)
                    {
                        try
                        {
                            string libraryFileName = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.4MG.LibraryPath", "") + "Metric\\" + AssemblyViewConfig._configFileName;
                            fromXml = (ApplicationData.DeserializeXml(typeof(AssemblyViewConfig), libraryFileName) as AssemblyViewConfig);
                        }
                        catch
                        {
                        }
                    }
                }
                // Binding the document runs in its own try block, so a failure there still returns
                // the loaded configuration. PostGet and the template filling run after it.
                if (fromXml != null)
                {
                    try
                    {
                        fromXml.AssemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                        {
                            x.SetDoc(doc);
                        });
                    }
                    catch
                    {
                    }
                    PostGet(fromXml);
                    fromXml.SetAllViewTemplates(doc);
                    return fromXml;
                }
            }
            catch
            {
            }
            // Reached when no file loads or deserialization throws. The default configuration goes
            // through the same PostGet and template filling as a loaded one.
            AssemblyViewConfig empty = new AssemblyViewConfig();
            empty.InitDefault(doc);
            PostGet(empty);
            empty.SetAllViewTemplates(doc);
            return empty;
        }
        
        /// <summary>
        /// FindAll and RemoveAll keep list order, so every sheet item moves to the end and both
        /// groups keep their relative order. For example, [Section1, Sheet, Front] becomes
        /// [Section1, Front, Sheet]. View names are then trimmed. An item with a null ViewName
        /// throws inside the loop, which is caught, and the items after it stay untrimmed.
        /// </summary>
        public static void PostGet(AssemblyViewConfig fromXml)
        {
            try
            {
                List<AssemblyViewConfigItem> sheets = fromXml.AssemblyViewConfigItems.FindAll((AssemblyViewConfigItem x) => x is AssemblyViewSheetConfigItem);
                fromXml.AssemblyViewConfigItems.RemoveAll((AssemblyViewConfigItem x) => x is AssemblyViewSheetConfigItem);
                fromXml.AssemblyViewConfigItems.AddRange(sheets);
                fromXml.AssemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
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

        /// <summary>
        /// A constant group name. The empty setter lets binding or serialization assign a value
        /// without changing anything.
        /// </summary>
        [XmlIgnore]
        public string GroupName
        {
            get
            {
                return "Assembly";
            }
            set
            {
            }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                this._isVisible = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the same text as GroupName. Assignments to it are ignored.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get
            {
                return this.GroupName;
            }
            set
            {
            }
        }

        public string DisplayName { get; set; }

        public StudType StudsType
        {
            get
            {
                return this._studsType;
            }
            set
            {
                this._studsType = value;
            }
        }
        /// <summary>
        /// Turning this on clears LeaveAssemblyOriginAsItIs, because the two options exclude each
        /// other. The inner setter only cascades on true, so assigning false here cannot loop back.
        /// This setter raises no change notice for FlipFrontView itself.
        /// </summary>
        public bool FlipFrontView
        {
            get
            {
                return this._flipFrontView;
            }
            set
            {
                this._flipFrontView = value;
                if (this._flipFrontView && this.LeaveAssemblyOriginAsItIs)
                {
                    this.LeaveAssemblyOriginAsItIs = false;
                    this.OnPropertyChanged("LeaveAssemblyOriginAsItIs");
                }
            }
        }

        public bool AlwaysCalculateRebarMass
        {
            get
            {
                return this._alwaysCalculateRebarMass;
            }
            set
            {
                this._alwaysCalculateRebarMass = value;
            }
        }

        public bool CreateRebarImages { get; set; }

        public bool InsertGravityPoint
        {
            get
            {
                return this._insertGravityPoint;
            }
            set
            {
                this._insertGravityPoint = value;
            }
        }

        /// <summary>
        /// Like FlipFrontView, enabling this clears LeaveAssemblyOriginAsItIs. Unlike
        /// FlipFrontView, it also announces its own change.
        /// </summary>
        public bool ReverseFrontBackViews
        {
            get
            {
                return this._reverseFrontBackViews;
            }
            set
            {
                this._reverseFrontBackViews = value;
                if (this._reverseFrontBackViews && this.LeaveAssemblyOriginAsItIs)
                {
                    this.LeaveAssemblyOriginAsItIs = false;
                    this.OnPropertyChanged("LeaveAssemblyOriginAsItIs");
                }
                this.OnPropertyChanged("ReverseFrontBackViews");
            }
        }

        /// <summary>
        /// Setting this to true while either reversal is on switches off both ReverseFrontBackViews
        /// and FlipFrontView. Those setters only act on true values, so the chain stops after one
        /// step.
        /// </summary>
        public bool LeaveAssemblyOriginAsItIs
        {
            get
            {
                return this._leaveAssemblyOriginAsItIs;
            }
            set
            {
                this._leaveAssemblyOriginAsItIs = value;
                if (this._leaveAssemblyOriginAsItIs && (this.ReverseFrontBackViews || this.FlipFrontView))
                {
                    this.ReverseFrontBackViews = false;
                    this.FlipFrontView = false;
                    this.OnPropertyChanged("ReverseFrontBackViews");
                    this.OnPropertyChanged("FlipFrontView");
                }
                this.OnPropertyChanged("LeaveAssemblyOriginAsItIs");
            }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged so a bound control updates.
        /// </summary>
        public bool ReverseFloorTopBottomViews
        {
            get
            {
                return this._reverseFloorTopBottomViews;
            }
            set
            {
                this._reverseFloorTopBottomViews = value;
                this.OnPropertyChanged("ReverseFloorTopBottomViews");
            }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged so a bound control updates.
        /// </summary>
        public bool ReverseGenericModelTopBottomViews
        {
            get
            {
                return this._reverseGenericModelTopBottomViews;
            }
            set
            {
                this._reverseGenericModelTopBottomViews = value;
                this.OnPropertyChanged("ReverseGenericModelTopBottomViews");
            }
        }

        /// <summary>
        /// XmlIgnore, so it is never saved. Each load starts from the field's value of 1.5.
        /// </summary>
        [XmlIgnore]
        public double CropViewExtensionFactor
        {
            get
            {
                return this._cropViewExtensionFactor;
            }
            set
            {
                this._cropViewExtensionFactor = value;
            }
        }

        /// <summary>
        /// XmlIgnore, so it is never saved. Each load starts from the field's value of 2.
        /// </summary>
        [XmlIgnore]
        public int CropViewNumberOfDiemnsions
        {
            get
            {
                return this._cropViewNumberOfDiemnsions;
            }
            set
            {
                this._cropViewNumberOfDiemnsions = value;
            }
        }

        public bool TagWithLeaders
        {
            get
            {
                return this._tagWithLeaders;
            }
            set
            {
                this._tagWithLeaders = value;
            }
        }

        public bool AvoidTagOverlap { get; set; }

        public bool TransferAnnotationsFromTemplateSheet { get; set; }

        /// <summary>
        /// ExtendViewers and ShrinkViewers exclude each other. For example, with ShrinkViewers
        /// true, setting this to true sets ShrinkViewers to false through its setter, which
        /// announces ShrinkViewers before ExtendViewers is announced.
        /// </summary>
        public bool ExtendViewers
        {
            get
            {
                return this._extendViewers;
            }
            set
            {
                this._extendViewers = value;
                if (value && this.ShrinkViewers)
                {
                    this.ShrinkViewers = false;
                }
                this.OnPropertyChanged("ExtendViewers");
            }
        }

        /// <summary>
        /// Mirrors ExtendViewers. Turning this on clears ExtendViewers through its property, so
        /// both changes reach the UI.
        /// </summary>
        public bool ShrinkViewers
        {
            get
            {
                return this._shrinkViewers;
            }
            set
            {
                this._shrinkViewers = value;
                if (value && this.ExtendViewers)
                {
                    this.ExtendViewers = false;
                }
                this.OnPropertyChanged("ShrinkViewers");
            }
        }

        public bool RotateViews90
        {
            get
            {
                return this._rotateViews90;
            }
            set
            {
                this._rotateViews90 = value;
            }
        }

        /// <summary>
        /// The assigned value first passes through MigrateMinusRotate180IfNeeded, and only the
        /// migrated value is stored and announced. Any value other than the enum's zero value
        /// resets every item's own rotation to None, so the global rotation replaces per-item
        /// rotations.
        /// </summary>
        public ViewSectionRotation ViewSectionRotationType
        {
            get
            {
                return this._viewSectionRotationType;
            }
            set
            {
                this._viewSectionRotationType = value;
                this._viewSectionRotationType = this._viewSectionRotationType.MigrateMinusRotate180IfNeeded();
                this.OnPropertyChanged("ViewSectionRotationType");
                if (this._viewSectionRotationType != 0)
                {
                    this._assemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                    {
                        x.ViewSectionRotationType = ViewSectionRotation.None;
                    });
                }
            }
        }

        public SheetViewAlignmentPosition SheetViewAlignmentPosition
        {
            get { return SheetViewAlignmentPosition.TopLeft; }
            set
            {
                if (_sheetViewAlignmentPosition != value)
                {
                    _sheetViewAlignmentPosition = value;
                    OnPropertyChanged("SheetViewAlignmentPosition");
                }
            }
        }

        public bool CreateDetailViewsOnlyForPrimaryAssembly
        {
            get
            {
                return this._createDetailViewsOnlyForPrimaryAssembly;
            }
            set
            {
                this._createDetailViewsOnlyForPrimaryAssembly = value;
            }
        }

        public bool CreateDetailViewsLaterWithOtherCommand
        {
            get
            {
                return this._createDetailViewsLaterWithOtherCommand;
            }
            set
            {
                this._createDetailViewsLaterWithOtherCommand = value;
            }
        }

        public bool PersistConfigurationAssemblyWasCreatedWith
        {
            get
            {
                return this._persistConfigurationAssemblyWasCreatedWith;
            }
            set
            {
                this._persistConfigurationAssemblyWasCreatedWith = value;
            }
        }

        /// <summary>
        /// The UI-facing form of the openings option. It reads false while the inclusion mode
        /// disables openings, but still writes the same field as IncludeOpeningsToAssembly. Only
        /// that property is saved, because this one is XmlIgnore.
        /// </summary>
        [XmlIgnore]
        public bool IncludeOpeningsToAssemblyXaml
        {
            get
            {
                return this._includeOpeningsToAssembly && this.IncludeOpeningsToAssemblyIsEnabled;
            }
            set
            {
                this._includeOpeningsToAssembly = value;
            }
        }

        public bool IncludeOpeningsToAssembly
        {
            get
            {
                return this._includeOpeningsToAssembly;
            }
            set
            {
                this._includeOpeningsToAssembly = value;
            }
        }

        /// <summary>
        /// Only an actual change of mode recomputes whether the openings option is available. The
        /// stored openings choice is left as it is, so switching back to a mode that allows
        /// openings brings the earlier choice back. The Xaml property is announced so the checkbox
        /// reflects the new availability.
        /// </summary>
        public IncludeInAssemblyType IncludeInAssembly
        {
            get
            {
                return this._includeInAssemblyType;
            }
            set
            {
                if (this._includeInAssemblyType != value)
                {
                    if (DontIncludeOpeningsToAssembly(value))
                    {
                        if (this.IncludeOpeningsToAssemblyIsEnabled)
                        {
                            this.IncludeOpeningsToAssemblyIsEnabled = false;
                        }
                    }
                    else if (!this.IncludeOpeningsToAssemblyIsEnabled)
                    {
                        this.IncludeOpeningsToAssemblyIsEnabled = true;
                    }
                    this.OnPropertyChanged("IncludeOpeningsToAssemblyIsEnabled");
                }
                this._includeInAssemblyType = value;
                this.OnPropertyChanged("IncludeOpeningsToAssemblyXaml");
                this.OnPropertyChanged("IncludeInAssembly");
            }
        }

        /// <summary>
        /// True for ShowOnlyBaseFamilies and LeaveAsItIs, the two modes in which the openings
        /// option is disabled.
        /// </summary>
        public bool DontIncludeOpeningsToAssembly(IncludeInAssemblyType value)
        {
            return value == IncludeInAssemblyType.ShowOnlyBaseFamilies || value == IncludeInAssemblyType.LeaveAsItIs;
        }
        
        public bool Lock3DViews { get; set; }
        public bool Sync3DViewsOrientationFromTemplate { get; set; }
        public bool MoveSectionsBetweenAssemblieAndFirstDiemnsionInFrontView { get; set; }
        public bool PlaceSpotDimensionsInFrontView { get; set; }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// In the framing tool, a non-null view is matched through the AssemblyViewInfo stored on
        /// it, so items of the same view type can be told apart by their template. Otherwise the
        /// first item UniqueComparer treats as equal is returned. With no match, First throws,
        /// which is caught, and the method returns null.
        /// </summary>
        public AssemblyViewConfigItem GetViewParameters(View v)
        {
            try
            {
                if (UniqueComparer.IsFramingTool && v != null)
                {
                    AssemblyViewInfo assemblyViewInfo = AssemblyViewInfo.GetPersisted(v);
                    return this.GetViewParameters(assemblyViewInfo, v);
                }
                return (this.AssemblyViewConfigItems.First((AssemblyViewConfigItem x) => UniqueComparer.IsEqual(x, v)));
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Exposes the same lookup through the IViewConfig interface type.
        /// </summary>
        public IViewConfigItem GetIViewParameters(View v)
        {
            return GetViewParameters(v);
        }
        /// <summary>
        /// A single match is returned directly. With several matches, the first one whose template
        /// id equals the template id stored on the view wins. For example, two front view items
        /// with templates A and B match a view stored with B as the second item. A null view info,
        /// no match or no template match gives null.
        /// </summary>
        private AssemblyViewConfigItem GetViewParameters(AssemblyViewInfo viewInfo, View v)
        {
            try
            {
                if (viewInfo != null)
                {
                    List<AssemblyViewConfigItem> results = this.AssemblyViewConfigItems.FindAll((AssemblyViewConfigItem x) => UniqueComparer.IsEqual(x, v));
                    if (results.Any())
                    {
                        if (results.Count == 1)
                        {
                            return results.First();
                        }
                        List<AssemblyViewConfigItem> sameTemplateResults = results.FindAll((AssemblyViewConfigItem x) => x.ViewTemplate != null && x.ViewTemplate.ViewTemplateID == viewInfo.ViewTemplateId);
                        if (sameTemplateResults.Any())
                        {
                            return sameTemplateResults.First();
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
        /// The first item of a duplicate set keeps its number, and each later one gets an unused
        /// number. The guard flag is cleared in finally, so an exception cannot leave the duplicate
        /// scan switched off.
        /// </summary>
        private void FixEqualViewConfigItems(List<AssemblyViewConfigItem> clones, List<AssemblyViewConfigItem> allItemsOfSameViewType)
        {
            if (clones.Count > 1)
            {
                this.FixingViewNumbersActive = true;
                try
                {
                    // The clones are the same objects as those in allItemsOfSameViewType, so each
                    // new number is visible to the next search. With three items on the same
                    // number, the second takes the first unused enum value and the third, seeing
                    // that value now taken, takes the next unused one.
                    for (int i = 1; i < clones.Count; i++)
                    {
                        clones[i].ViewNumber = GetFreeViewNumber(allItemsOfSameViewType);
                    }
                }
                finally
                {
                    this.FixingViewNumbersActive = false;
                }
            }
        }

        /// <summary>
        /// Tries the enum values in Enum.GetValues order and returns the first one no item of this
        /// view type uses. When every value is taken, it returns One, which can leave a clash for
        /// the re-check in IsAllItemsUniquelyComparable to report.
        /// </summary>
        private static AssemblyViewViewNumberId GetFreeViewNumber(List<AssemblyViewConfigItem> allItemsOfSameViewType)
        {
            foreach (AssemblyViewViewNumberId viewNumber in Enum.GetValues(typeof(AssemblyViewViewNumberId)))
            {
                if (allItemsOfSameViewType.All((AssemblyViewConfigItem x) => x.ViewNumber != viewNumber))
                {
                    return viewNumber;
                }
            }
            return AssemblyViewViewNumberId.One;
        }

        /// <summary>
        /// Clears the duplicate flags, groups the enabled items (schedules and legends excluded) by
        /// view type, and looks for other items that would produce the same view. It first tries
        /// renumbering to resolve a clash. Items still equal afterwards are flagged, and a warning
        /// is shown with false returned. When nothing clashes, or the scan is skipped or throws,
        /// the result of CheckSheetTemplates is returned instead.
        /// </summary>
        public bool IsAllItemsUniquelyComparable(Autodesk.Revit.DB.Document doc, string currentConfigName)
        {
            try
            {
                if (!FixingViewNumbersActive)
                {

                    var equalityComparer = UniqueComparer.GetComparer();
                    // A shallow working copy. Items of a confirmed duplicate set are removed from
                    // it, so later items of the same set cannot report the set a second time.
                    List<AssemblyViewConfigItem> assemblyViewConfigItemsClone = new List<AssemblyViewConfigItem>(AssemblyViewConfigItems);
                    this.AssemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                    {
                        x.IsDuplicateConfigItem = false;
                        x.IsDuplicateSheetNameConfigItem = false;
                    });
                    var groups = (from g in (from item in this.AssemblyViewConfigItems
                                             where item.IsCreateViewOrCreateFreeView()
                                             where item.AssemblieViewType != RevitAssemblyViewType.ScheduleView && item.AssemblieViewType != RevitAssemblyViewType.LegendView
                                             select item).GroupBy((AssemblyViewConfigItem item) => item.AssemblieViewType)
                                  select g);
                    bool plan3DDuplicateSheets = false;
                    List<List<AssemblyViewConfigItem>> results = new List<List<AssemblyViewConfigItem>>();
                    foreach (IGrouping<RevitAssemblyViewType, AssemblyViewConfigItem> viewTypeGroup in groups)
                    {
                        foreach (AssemblyViewConfigItem configItem in viewTypeGroup)
                        {
                            // Two or more matches for this item form a candidate duplicate set.
                            List<AssemblyViewConfigItem> clones = assemblyViewConfigItemsClone.FindAll((AssemblyViewConfigItem x) => equalityComparer(configItem, x, doc));
                            if (clones.Count > 1)
                            {

                                // Sheet plan items are duplicates only in narrower cases. When
                                // none of them has a template, sheet templates in the document
                                // tagged with currentConfigName decide the case: if there are none
                                // and every clone has a sheet number prefix or postfix, the clones
                                // are accepted. Otherwise only clones with no template and a blank
                                // prefix and postfix are flagged as sheet-name duplicates, and the
                                // rest are dropped from the set.
                                if (configItem.AssemblieViewType == RevitAssemblyViewType.SheetPlanView)
                                {
                                    try
                                    {
                                        if (clones.All((AssemblyViewConfigItem x) => x.ViewTemplate.ViewTemplateId == ElementId.InvalidElementId))
                                        {
                                            bool isNonFramingSheetName = clones[0].ViewTemplate.AllViewTemplates.FindAll((ElementAndIdAndName x) => x.Elem is ViewSheet).Where((ElementAndIdAndName x) => x.AditionalData == currentConfigName).ToList().Count == 0;
                                            if (isNonFramingSheetName && !clones.Any(UniqueComparer.IsSheetNumberPrefixAndPostfixEmpty))
                                            {
                                                continue;
                                            }
                                        }
                                        clones.Where(UniqueComparer.IsNoTemplateAndSheetNumberPrefixAndPostfixEmpty).ForEachExt(delegate (AssemblyViewConfigItem x)
                                        {
                                            x.IsDuplicateSheetNameConfigItem = true;
                                        });
                                        clones.RemoveAll((AssemblyViewConfigItem x) => !x.IsDuplicateSheetNameConfigItem);
                                        if (clones.Count == 0)
                                        {
                                            continue;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The set is recomputed after renumbering, because new view
                                // numbers may now tell the items apart.
                                FixEqualViewConfigItems(clones, viewTypeGroup.ToList<AssemblyViewConfigItem>());
                                clones = assemblyViewConfigItemsClone.FindAll((AssemblyViewConfigItem x) => equalityComparer(configItem, x, doc));
                                if (clones.Count > 1)
                                {
                                    // Every matching item in the full list is flagged as a
                                    // duplicate, except items already flagged as sheet-name
                                    // duplicates, which keep only that flag so the UI shows one
                                    // kind of marker per item.
                                    this.AssemblyViewConfigItems.FindAll((AssemblyViewConfigItem x) => equalityComparer(configItem, x, doc)).ForEach(delegate (AssemblyViewConfigItem x)
                                    {
                                        x.IsDuplicateConfigItem = true;
                                    });
                                    this.AssemblyViewConfigItems.Where((AssemblyViewConfigItem x) => x.IsDuplicateSheetNameConfigItem).ForEachExt(delegate (AssemblyViewConfigItem x)
                                    {
                                        x.IsDuplicateConfigItem = false;
                                    });
                                    results.Add(clones);
                                    clones.ForEach(delegate (AssemblyViewConfigItem x)
                                    {
                                        assemblyViewConfigItemsClone.Remove(x);
                                    });
                                }
                            }
                        }
                    }
                    // Selects the sheet-number message only when there is exactly one duplicate
                    // set, it holds sheet plan items, and at least one of them has a blank prefix
                    // and postfix. For example, two template-less sheet items with blank numbering
                    // give that message instead of the template message.
                    plan3DDuplicateSheets = (results.Count == 1 && results[0].Any() && results[0][0].AssemblieViewType == RevitAssemblyViewType.SheetPlanView) && results[0].Any(UniqueComparer.IsSheetNumberPrefixAndPostfixEmpty);
                    if (results.Count > 0)
                    {
                        string message = Localization.GetString("messageConfigurationContainsDuplicateItems", "Configuration contains duplicate items!\n\nSame assembly views must have different View templates.");
                        if (plan3DDuplicateSheets)
                        {
                            message = Localization.GetString("messageConfigurationContainsDuplicateItemsSheets", "Configuration contains duplicate items!\n\nSheet Number Postfix must be set.");
                        }
                        message.ShowMessage1(System.Windows.Forms.MessageBoxIcon.Warning, true);
                        return false;
                    }
                }
            }
            catch
            {
            }
            return this.CheckSheetTemplates(doc);
        }

        /// <summary>
        /// Resets the flags again, then compares sheet templates only when more than one enabled
        /// sheet plan item exists. Items whose template does not resolve to a ViewSheet are left
        /// out. Fewer than two sheet items, or an exception, count as passing and return true.
        /// </summary>
        private bool CheckSheetTemplates(Document doc)
        {
            try
            {
                this.AssemblyViewConfigItems.ForEach(delegate (AssemblyViewConfigItem x)
                {
                    x.IsDuplicateConfigItem = false;
                    x.IsDuplicateSheetNameConfigItem = false;
                });
                var plan3dViews = (this.AssemblyViewConfigItems.Where((AssemblyViewConfigItem item) => item.IsCreateViewOrCreateFreeView()).Where((AssemblyViewConfigItem item) => item.AssemblieViewType == RevitAssemblyViewType.SheetPlanView));
                if (plan3dViews.Count() > 1)
                {
                    List<Tuple<AssemblyViewConfigItem, ViewSheet>> allSheetTemplates = new List<Tuple<AssemblyViewConfigItem, ViewSheet>>();
                    foreach (AssemblyViewConfigItem plan3dView in plan3dViews)
                    {
                        if (plan3dView != null && plan3dView.ViewTemplate != null)
                        {
                            ViewSheet sheet = plan3dView.ViewTemplate.GetViewTemplate(doc) as ViewSheet;
                            if (sheet != null)
                            {
                                allSheetTemplates.Add(new Tuple<AssemblyViewConfigItem, ViewSheet>(plan3dView, sheet));
                            }
                        }
                    }
                    return CheckSheetTemplates(allSheetTemplates);
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Collects the section views placed on each template sheet and compares every pair of
        /// sheets once, with i before j. The framing tool compares by extended data, other tools by
        /// UniqueComparer.IsEqual. The first clashing pair flags both items and ends the search.
        /// The warning is shown with the progress window hidden and restored afterwards, and the
        /// method returns false when a clash was found.
        /// </summary>
        private static bool CheckSheetTemplates(List<Tuple<AssemblyViewConfigItem, ViewSheet>> allSheetTemplates)
        {
            bool plan3DDuplicateSheets = false;
            try
            {
                if (allSheetTemplates.Count > 0)
                {
                    List<Tuple<AssemblyViewConfigItem, List<View>>> alTemplateViews = new List<Tuple<AssemblyViewConfigItem, List<View>>>();
                    allSheetTemplates.ForEach(delegate (Tuple<AssemblyViewConfigItem, ViewSheet> tuple)
                    {
                        List<View> viewsOnSheet = SheetUtilities.GetViewsOnSheet(tuple.Item2);
                        if (viewsOnSheet != null && viewsOnSheet.Count > 0)
                        {
                            // Only section views take part, so a sheet without section views is
                            // left out of the comparison and cannot clash.
                            viewsOnSheet.RemoveAll((View x) => !AssemblyViewTypeUtiltes.IsSectionView(AssemblyViewConfigItem.GetViewType(x)));
                            if (viewsOnSheet.Count > 0)
                            {
                                alTemplateViews.Add(new Tuple<AssemblyViewConfigItem, List<View>>(tuple.Item1, viewsOnSheet));
                            }
                        }
                    });
                    for (int i = 0; i < alTemplateViews.Count - 1; i++)
                    {
                        for (int j = i + 1; j < alTemplateViews.Count; j++)
                        {
                            List<View> currentViews = alTemplateViews[i].Item2;
                            List<View> viewsToCheck = alTemplateViews[j].Item2;
                            if (UniqueComparer.IsFramingTool)
                            {
                                // For sheets A, B and C where only A and C share an equal section
                                // view, the pass with i = 0 finds nothing at j = 1, finds the
                                // clash at j = 2, flags A and C, and stops both loops.
                                plan3DDuplicateSheets = viewsToCheck.Any((View x) => currentViews.Any((View y) => UniqueComparer.IsEqualExtendedData(x, y)));
                            }
                            else
                            {
                                plan3DDuplicateSheets = viewsToCheck.Any((View x) => currentViews.Any((View y) => UniqueComparer.IsEqual(x, y)));
                            }
                            if (plan3DDuplicateSheets)
                            {
                                alTemplateViews[i].Item1.IsDuplicateConfigItem = true;
                                alTemplateViews[j].Item1.IsDuplicateConfigItem = true;
                                break;
                            }
                        }
                        if (plan3DDuplicateSheets)
                        {
                            break;
                        }
                    }
                    if (plan3DDuplicateSheets)
                    {
                        string message = Localization.GetString("globalMessageSheetContainsDuplicateViews");
                        bool wasVisible = false;
                        if (Progress.IsShown)
                        {
                            wasVisible = true;
                            Progress.Hide(resetWindowState: false);
                        }
                        message.ShowMessage1(System.Windows.Forms.MessageBoxIcon.Warning);
                        if (wasVisible)
                        {
                            Progress.Show(resetWindowState: false);
                        }
                    }
                }
            }
            catch
            {
            }
            return !plan3DDuplicateSheets;
        }

        /// <summary>
        /// Wraps each sheet with one shared empty item, so any duplicate flag lands on that item
        /// rather than on configuration items. The result is the inverse of the private check, so
        /// it returns true when two sheets hold the same section view. An exception gives false.
        /// </summary>
        public static bool CheckSheetTemplates(Document doc, List<ViewSheet> sheetTemplates)
        {
            bool plan3DDuplicateSheets = false;
            try
            {
                AssemblyViewConfigItem placeholderItem = new AssemblyViewConfigItem();
                List<Tuple<AssemblyViewConfigItem, ViewSheet>> allSheetTemplates = new List<Tuple<AssemblyViewConfigItem, ViewSheet>>();
                sheetTemplates.ForEach(delegate (ViewSheet x)
                {
                    allSheetTemplates.Add(new Tuple<AssemblyViewConfigItem, ViewSheet>(placeholderItem, x));
                });
                return !CheckSheetTemplates(allSheetTemplates);
            }
            catch
            {
            }
            return plan3DDuplicateSheets;
        }
        
        /// <summary>
        /// Resolves the template view of every enabled legend item for the assembly workshop view
        /// type, skipping items without a template and results that are null. Views are added as
        /// they resolve, so an exception part way through still returns those found before it.
        /// </summary>
        public List<View> GetLegendViewsTemplates(Document currentDocument)
        {
            List<View> legends = new List<View>();
            try
            {
                this.AssemblyViewConfigItems.FindAll((AssemblyViewConfigItem x) => x.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView) && x.AssemblieViewType == RevitAssemblyViewType.LegendView).ForEach(delegate (AssemblyViewConfigItem x)
                {
                    if (x.ViewTemplate != null)
                    {
                        View currentView = x.ViewTemplate.GetViewTemplate(currentDocument, null, x, null);
                        if (currentView != null)
                        {
                            legends.Add(currentView);
                        }
                    }
                });
            }
            catch
            {
            }
            return legends;
        }

        /// <summary>
        /// For each dimensionable item with a selected smart configuration, finds the configuration
        /// whose ID text exactly equals the stored GUID string and adds it once, judged by
        /// reference, in the order first seen. For example, items pointing at G1, G2 and G1 give
        /// [C1, C2]. Ids with no matching configuration are skipped.
        /// </summary>
        public List<MeasureConfiguration> GetDistinctDimensionConfigs(IEnumerable<MeasureConfiguration> dimensionConfigs)
        {
            MeasureConfiguration tempDimensionConfig;
            List<MeasureConfiguration> distinct = new List<MeasureConfiguration>();

            var dimensionableViews =
                AssemblyViewConfigItems
                .Where(v => v.IsViewDimensionable());

            foreach (var view in dimensionableViews)
            {
                var configurationNameAndID = view.SmartDimensionsConfiguration?.Configuration;

                if (configurationNameAndID != null)
                {
                    tempDimensionConfig = dimensionConfigs.FirstOrDefault(dc => dc.ID.ToString() == configurationNameAndID.GUID);
                    if (tempDimensionConfig != null)
                    {
                        if (distinct.All(dc => dc != tempDimensionConfig))
                            distinct.Add(tempDimensionConfig);
                    }
                }
            }
            return distinct;
        }

        /// <summary>
        /// A null host gives false. Otherwise the answer is decided by the host's ParentHost
        /// element.
        /// </summary>
        public bool GetReverseFrontBackViews(FramingHost frameHost)
        {
            return frameHost != null && GetReverseFrontBackViews(frameHost.ParentHost);
        }
        /// <summary>
        /// True only when ReverseFrontBackViews is on and the element is a Wall. Any other element
        /// type keeps the normal front and back order.
        /// </summary>
        public bool GetReverseFrontBackViews(Element frameHost)
        {
            return this.ReverseFrontBackViews && frameHost is Wall;
        }
    }
}
