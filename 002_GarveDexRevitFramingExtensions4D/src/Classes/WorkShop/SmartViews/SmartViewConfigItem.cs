/*
 * Holds the settings for one smart assembly view and applies them to a Revit view. The settings
 * cover the view type, name, view template, view-family type, the view to copy crop settings from,
 * and dimensioning and tagging templates that each come in metric and imperial variants. SetDoc
 * must supply the document before anything that reads _doc is used, such as the unit-dependent
 * properties and the lookups in the AssemblieViewType setter. Changing AssemblieViewType refreshes
 * the crop, view-template and view-type choice lists, may rename the view, and then raises change
 * notifications for every property that depends on the type. SetViewByConfig writes the stored
 * settings onto an actual view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Lock;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using ComboBoxRevitVM = GarveDex.CommonControls.UI.ItemsSelection.ComboBoxRevitVM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

/// <summary>
/// The class registers itself with XmlSerializer through XmlInclude. Members marked XmlIgnore, such
/// as the document, the combo box view model and the crop flags, exist only at run time and are not
/// written to the config XML.
/// </summary>
[XmlInclude(typeof(SmartViewConfigItem))]
public class SmartViewConfigItem : ViewConfigItem, INotifyPropertyChanged, IDataErrorInfo, IViewConfigItem
{
    #region  FIELDS AND PROPERTIES


    /// <summary>
    /// The view-family type choice, whose list and selection the AssemblieViewType setter replaces
    /// when the type changes.
    /// </summary>
    private ViewTypeConfigItem _viewTypeTemplate;


    public ViewTypeConfigItem ViewTypeTemplate
    {
        get => _viewTypeTemplate;

        set => _viewTypeTemplate = value;
    }


    /// <summary>
    /// Combo box view model that lists the views whose crop settings can be copied.
    /// SetAllCropSettingsTemplates replaces it, and the CropSettings setter creates an empty one if
    /// none exists yet.
    /// </summary>
    [XmlIgnore]public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; }


    private GuidAndName _cropSettings;

    /// <summary>
    /// The getter never returns null: an unset value falls back to an entry with GUID "-1" and the
    /// localized none caption.
    /// </summary>
    public GuidAndName CropSettings
    {
        get
        {
            if(_cropSettings is null)_cropSettings = new GuidAndName("-1", Ac.Mui.Localization.GetString("cNone"));

            return _cropSettings;
        }
        set
        {
            _cropSettings = value;
            // With no combo view model yet, for example while deserializing, an empty one is
            // created so SetSelectedItem has a target, and a null value or null GUID is replaced
            // by the none entry.
            if(ComboBoxRevitVMDataContext is null)
            {
                ComboBoxRevitVMDataContext = new ComboBoxRevitVM(Ac.Mui.Localization.GetString("globalCaptionCmbBoxMostRecentlyUsedViews"));
                if (_cropSettings is null || _cropSettings.GUID is null)
                {
                    _cropSettings = new GuidAndName("-1", Ac.Mui.Localization.GetString("cNone"));
                }
            }

            // This reads through the getter, so a null assigned after the view model already
            // exists becomes the "-1" none entry before it is selected.
            ComboBoxRevitVMDataContext.SetSelectedItem(CropSettings.GUID);
          
            OnPropertyChanged("CropSettings");
        }
    }

    /// <summary>
    /// Filters the candidate views by the current view type and then replaces the combo view model,
    /// which drops any earlier selection. With groups "3D", "" and "Sections", Plan keeps "3D" and
    /// "", while any other type keeps "" and "Sections".
    /// </summary>
    public void SetAllCropSettingsTemplates(List<CropSettingsView> allTemplates)
    {
        if (AssemblieViewType == RevitAssemblyViewType.Plan)
        {
            allTemplates = allTemplates.Where(x => x.ViewGroupName.Contains("3D") || string.IsNullOrEmpty(x.ViewGroupName)).ToList();
        }
        else
        {
            allTemplates = allTemplates.Where(x => !x.ViewGroupName.Contains("3D")).ToList();
        }

        ComboBoxRevitVMDataContext =
            new ComboBoxRevitVM(Ac.Mui.Localization.GetString("globalCaptionCmbBoxMostRecentlyUsedViews"));
        // Each view becomes a (name, group, id) tuple for the combo box.
        ComboBoxRevitVMDataContext.SetItems(allTemplates.Select(x => new Tuple<string, string, string>(x.ViewName, x.ViewGroupName, x.ViewId)).ToList());
    }


    #endregion
    #region SET DOC

    /// <summary>
    /// Revit document read by the AssemblieViewType setter, the unit-dependent properties and
    /// SetViewByConfig; it is not serialized.
    /// </summary>
    [XmlIgnore] public Document _doc { get; set; }
    public void SetDoc(Document doc)
    {
        _doc = doc;
    }

    #endregion

    private bool _isSelected;

    private FrameLayerType _layerType;

    [XmlIgnore]
    public bool IsSelected { get => _isSelected; set => _isSelected = value;}

    public FrameLayerType LayerType
    {
        get => _layerType;
        set
        {
            _layerType = value;
            OnPropertyChanged("LayerType");
        }
    }
    /// <summary>
    /// Both crop flags default to true, and SetViewByConfig copies them onto the view's crop
    /// parameters.
    /// </summary>
    [XmlIgnore] public bool CropViewEnabled { get; set; } = true;
    [XmlIgnore] public bool CropRegionVisible { get; set; } = true;
    
    public SmartViewConfigItem()
    {
    }

    /// <summary>
    /// Starting type for items created by the parameterless constructor, which deserialization
    /// uses.
    /// </summary>
    private RevitAssemblyViewType _assemblieViewType = RevitAssemblyViewType.UnrotatedSideElevation;
    private bool _createFreeView = true;

    private string _viewName = "";

    /// <summary>
    /// AssemblieViewType is set through its setter while _doc and the templates are still null, so
    /// only the renaming step runs. The viewName argument then overwrites any name that step chose.
    /// </summary>
    public SmartViewConfigItem(RevitAssemblyViewType viewType, bool createView, string viewName)
    {
        AssemblieViewType = viewType;
        _viewName = viewName;
        _viewTemplate = new ViewTemplateConfigItem(viewType, null,false);
        _viewTypeTemplate = new ViewTypeConfigItem(ElementId.InvalidElementId);
        _createFreeView = createView;
    }
    /// <summary>
    /// The view-type picker is hidden for Plan, the rotate-sloped option also for Detail, and the
    /// copy-crop option only for Detail.
    /// </summary>
    [XmlIgnore] public bool IsViewTypeVisible => AssemblieViewType != RevitAssemblyViewType.Plan;
    [XmlIgnore] public bool IsRotateSlopedVisible =>
        IsViewTypeVisible && AssemblieViewType != RevitAssemblyViewType.Detail;
    
    [XmlIgnore] public bool CopyCropSettingsFromVisible => AssemblieViewType != RevitAssemblyViewType.Detail;
    
    /// <summary>
    /// Assigning the current value does nothing, so no lists are reloaded and no notifications are
    /// raised.
    /// </summary>
    public RevitAssemblyViewType AssemblieViewType
    {
        get => _assemblieViewType;
        set
        {
            if (_assemblieViewType != value)
            {
                if (this._doc != null)
                {
                    // The crop list is rebuilt only when switching into or out of Plan, because
                    // the filter in SetAllCropSettingsTemplates differs only between Plan and
                    // other types. The crop selection is then cleared so the getter falls back to
                    // the none entry.
                    if (_assemblieViewType == RevitAssemblyViewType.Plan && value != RevitAssemblyViewType.Plan ||
                        _assemblieViewType != RevitAssemblyViewType.Plan && value == RevitAssemblyViewType.Plan)
                    {
                        _assemblieViewType = value; //тука е важно да сложим първо

                        var allTemplates =
                            Utils.GetViewsForCropSettings(this._doc);
                        SetAllCropSettingsTemplates(allTemplates);

                        OnPropertyChanged("ComboBoxRevitVMDataContext");

                        _cropSettings = null;
                        OnPropertyChanged("CropSettings");
                    }
                }


                // This tests the type held in the field, which is still the old type unless the
                // Plan branch above has already stored the new one. Leaving Detail or LookDown for
                // a type other than Detail reloads the full view-template list.
                if (_assemblieViewType == RevitAssemblyViewType.Detail ||
                    _assemblieViewType == RevitAssemblyViewType.LookDown)
                {
                    if (value != RevitAssemblyViewType.Detail)
                    {
                        var allTemplates = SmartViewConfig.InitAllViewTemplatesInner(this._doc);
                        ViewTemplate.SetAllViewTemplates(this._doc, allTemplates, this.AssemblieViewType);
                    }
                }

                //DONT MOVE!!!!!!!
                _assemblieViewType = value;

                // With the global flag off, a name is generated only when it is empty. With the
                // flag on, every change to a type other than FramedToCategory overwrites the name
                // with the type's description.
                if (!GLOBAL_SETTINGS.ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED)
                {
                    if (string.IsNullOrWhiteSpace(ViewName))
                    {
                        ViewName = EnumHellper.GetDescription(this._assemblieViewType);
                    }
                }
                else
                {
                    if (AssemblieViewType != RevitAssemblyViewType.FramedToCategory)
                    {
                        string automaticViewName = EnumHellper.GetDescription(this._assemblieViewType);
                        this.ViewName = automaticViewName;
                    }
                }



                // If the view-type list has not been loaded (AllTemplates is null), the view-type
                // choice is left untouched.
                if (this.ViewTypeTemplate != null && this.ViewTypeTemplate.AllTemplates != null)
                {
                    // For these four types the full list is reloaded and narrowed to types whose
                    // family name is "Detail View", and the first match is selected. If nothing
                    // matches, the full list stays and the selected id is unchanged.
                    if (this.AssemblieViewType == RevitAssemblyViewType.LookUp ||
                        AssemblieViewType == RevitAssemblyViewType.LookUpRotated ||
                        AssemblieViewType == RevitAssemblyViewType.UnrotatedSideElevation ||
                        AssemblieViewType == RevitAssemblyViewType.LookDownRotated)
                    {
                        this.ViewTypeTemplate.AllTemplates = ViewTypeConfigItem.GetAllTemplatesInProject(this._doc,false);
                        var detailTypes = ViewTypeTemplate.AllTemplates
                            .Where(x => (x.Elem as ViewFamilyType) != null &&
                                        (x.Elem as ViewFamilyType).FamilyName == "Detail View").ToList();
                        if (detailTypes != null && detailTypes.Count > 0)
                        {
                            this.ViewTypeTemplate.RevitElementId = detailTypes.FirstOrDefault().ElementID;
                            this.ViewTypeTemplate.AllTemplates = null;
                            this.ViewTypeTemplate.AllTemplates = detailTypes;
                        }
                    }
                    else if (_assemblieViewType == RevitAssemblyViewType.Detail)
                    {
                        // For Detail, the candidates are collected directly as ViewFamilyType
                        // elements of the Detail family and named from their family and type
                        // parameter. The first one is selected.
                        List<ViewFamilyType> vftl = new FilteredElementCollector(this._doc)
                            .OfClass(typeof(ViewFamilyType))
                            .Cast<ViewFamilyType>().Where(x => x.ViewFamily == ViewFamily.Detail).ToList();
                        List<ElementAndIdAndName> detailViews = new List<ElementAndIdAndName>();
                        vftl.ForEachExt(vt =>
                        {
                            detailViews.Add(new ElementAndIdAndName(vt, vt.Id, vt.GetFamilyAndTypeNameFromParameter()));
                        });

                        if (detailViews != null && detailViews.Count > 0)
                        {
                            this.ViewTypeTemplate.RevitElementId = detailViews.FirstOrDefault().ElementID;
                            this.ViewTypeTemplate.AllTemplates = null;
                            this.ViewTypeTemplate.AllTemplates = detailViews;
                        }


                        // The view templates are reloaded with the second argument set to true. If
                        // the current template id is not in that list, the first entry is chosen.
                        var allTemplates = SmartViewConfig.InitAllViewTemplatesInner(this._doc, true);
                        ViewTemplate.SetAllViewTemplates(this._doc, allTemplates, this.AssemblieViewType);
                        if (allTemplates.Any(x => x.ElementID == ViewTemplate.ViewTemplateId) == false)
                        {
                            ViewTemplate.ViewTemplateId = allTemplates.FirstOrDefault().ElementID;
                        }



                    }
                    else
                    {
                        // For any other type, a list holding a single entry is replaced by the
                        // full project list with its first entry selected. Longer lists are kept
                        // as they are.
                        if (this.ViewTypeTemplate.AllTemplates.Count == 1)
                        {
                            var allTemplates = ViewTypeConfigItem.GetAllTemplatesInProject(this._doc, false);
                            this.ViewTypeTemplate.AllTemplates = allTemplates;
                            this.ViewTypeTemplate.RevitElementId = allTemplates.FirstOrDefault().ElementID;
                        }
                    }
                }

                // The visibility flags and template lists depend on the type, so bound controls
                // are told to re-read them.
                OnPropertyChanged("ViewName");
                OnPropertyChanged("AssemblieViewType");
                OnPropertyChanged("IsViewTypeVisible");
                OnPropertyChanged("ViewTypeTemplate");
                OnPropertyChanged("IsRotateSlopedVisible");
                OnPropertyChanged("CopyCropSettingsFromVisible");
                OnPropertyChanged("ViewTemplate");
            }
        }
    }

    /// <summary>
    /// Only section views, Plan and Detail keep the assigned value; every other type forces false.
    /// For example, true assigned while the type is Plan stays true.
    /// </summary>
    public bool CreateFreeView
    {
        get => _createFreeView;
        set
        {
            if (AssemblyViewTypeUtiltes.IsSectionView(this.AssemblieViewType)  || AssemblieViewType == RevitAssemblyViewType.Plan || AssemblieViewType == RevitAssemblyViewType.Detail)
            {
                _createFreeView = value;
            }
            else
            {
               _createFreeView = false;
            }
            
            OnPropertyChanged("CreateFreeView");
        }
    }

    private AssemblyViewViewNumberId _viewNumber;

    public AssemblyViewViewNumberId ViewNumber
    {
        get => _viewNumber;
        set
        {
            _viewNumber = value;
            OnPropertyChanged("ViewNumber");
        }
    }

    /// <summary>
    /// The getter replaces an empty or whitespace name with the description of the current type and
    /// stores it, so a read never returns an empty name.
    /// </summary>
    public string ViewName
    {
        get
        {
            if (string.IsNullOrWhiteSpace(_viewName))
            {
                _viewName = EnumHellper.GetDescription(this._assemblieViewType);
            }

            return _viewName;
        }
        set { _viewName = value;
        }
    }

  

    private ViewTemplateConfigItem _viewTemplate;
    public ViewTemplateConfigItem ViewTemplate
    {
        get => _viewTemplate;
        set
        {
            _viewTemplate = value;
            OnPropertyChanged("ViewTemplate");
        }
    }

    private DimensioningConfigItem _dimensioningTemplate;
    public DimensioningConfigItem DimensioningTemplate
    {
        get => _dimensioningTemplate;
        set
        {
            _dimensioningTemplate = value;
            OnPropertyChanged("DimensioningTemplate");
        }
    }
 

    private DimensioningConfigItem _dimensioningTemplateImper;
    public DimensioningConfigItem DimensioningTemplateImper
    {
        get => _dimensioningTemplateImper;
        set
        {
            _dimensioningTemplateImper = value;
            OnPropertyChanged("DimensioningTemplateImper");
        }
    }

    /// <summary>
    /// Reads and writes the metric field when the document displays metric units and the imperial
    /// field otherwise, so _doc must be set first.
    /// </summary>
    [XmlIgnore]
    public DimensioningConfigItem DimensioningTemplateUnitDependent
    {
        get
        {
            if (_doc.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                return _dimensioningTemplate;
            }

            return _dimensioningTemplateImper;
        }
        set
        {
            if (_doc.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                DimensioningTemplate = value;
            }
            else
            {
                DimensioningTemplateImper = value;
            }
        }
    }

    /// <summary>
    /// True only when a metric tagging template exists and its selection has a GUID other than the
    /// "-1" none value; the imperial template is not consulted.
    /// </summary>
    public bool TagOtherCategories => this._taggingTemplate != null && this._taggingTemplate.TaggingGUID != null && this._taggingTemplate.TaggingGUID.GUID != "-1";

    private TaggingConfigItem _taggingTemplate;

    /// <summary>
    /// Read-only pick by unit system that, unlike TaggingTemplateXaml, can return null.
    /// </summary>
    public TaggingConfigItem TaggingTemplateUnitDependent
    {
        get
        {
            if (this._doc.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                return _taggingTemplate;
            }

            return _taggingTemplateImper;
        }
    }

    /// <summary>
    /// Binding entry point that creates the template for the document's unit system on first read.
    /// The setter raises the change under the name of the matching serialized property.
    /// </summary>
    [XmlIgnore]
    public TaggingConfigItem TaggingTemplateXaml
    {
        get
        {
            if (_doc.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                if (_taggingTemplate == null)
                {
                    _taggingTemplate = new TaggingConfigItem();
                }

                return _taggingTemplate;
            }
            else
            {
                if (_taggingTemplateImper == null)
                {
                    _taggingTemplateImper = new TaggingConfigItem();
                }

                return _taggingTemplateImper;
            }
        }
        set
        {
            if (_doc.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                _taggingTemplate = value;
                OnPropertyChanged("TaggingTemplate");
            }
            else
            {
                _taggingTemplateImper = value;
                OnPropertyChanged("TaggingTemplateImper");
            }
        }
    }

    /// <summary>
    /// Created on first read, so it is never null when serialized or bound.
    /// </summary>
    public TaggingConfigItem TaggingTemplate
    {
        get
        {
            if (this._taggingTemplate == null)
            {
                this._taggingTemplate = new TaggingConfigItem();
            }

            return _taggingTemplate;
        }
        set
        {
            _taggingTemplate = value;
            OnPropertyChanged("TaggingTemplate");
        }
    }

    private TaggingConfigItem _taggingTemplateImper;
    /// <summary>
    /// Imperial counterpart of TaggingTemplate, also created on first read.
    /// </summary>
    public TaggingConfigItem TaggingTemplateImper
    {
        get
        {
            if (_taggingTemplateImper == null)
            {
                _taggingTemplateImper = new TaggingConfigItem();
            }

            return _taggingTemplateImper;
        }
        set
        {
            _taggingTemplateImper = value;
            OnPropertyChanged("TaggingTemplateImper");
        }
    }

    /// <summary>
    /// Goes through TaggingTemplateXaml so the list lands in the template for the document's
    /// current unit system, creating that template if needed.
    /// </summary>
    public void SetTaggingConfigurations(List<GuidAndName> allTemplates)
    {
        this.TaggingTemplateXaml.SetTaggingConfigurations(allTemplates);
    }

    #region  XAML EXTENSIONS

    /// <summary>
    /// IDataErrorInfo is implemented without validation: no object or column error is ever
    /// reported.
    /// </summary>
    public string Error { get { return string.Empty; } }
    public string this[string columnName] { get { return null; } }

    #endregion

    #region  EVENT MANAGEMENT

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The handler is copied to a local before the null test, so an unsubscribe between the test
    /// and the call cannot leave a null delegate.
    /// </summary>
    public void OnPropertyChanged(string name)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(name));
        }
    }

    #endregion

    #region  VIEW MANAGEMENT

    /// <summary>
    /// Without a view kind, the answer is just the CreateFreeView flag.
    /// </summary>
    public bool IsCreateViewOrCreateFreeView()
    {
        return this.CreateFreeView;
    }

    /// <summary>
    /// Only free section views depend on CreateFreeView; every other workshop view type is always
    /// created.
    /// </summary>
    public bool IsCreateViewOrCreateFreeView(WorkshopViewType workshopViewType)
    {
        return workshopViewType != WorkshopViewType.FreeSectionView || this.CreateFreeView;
    }

    /// <summary>
    /// Steps run in order: name, crop visibility and enable parameters, Fine detail level, stored
    /// smart-view info, view type, view template, then the 3D lock. The crop flags come from the
    /// viewConfigItem argument, and everything else comes from this item.
    /// </summary>
    public void SetViewByConfig(View view, SmartViewConfig config, AssemblyData assemblyData, SmartViewConfigItem viewConfigItem, bool isUpdate = false, bool allowRotateOfNotrevitViews = true,string viewNamePrefix ="", bool setViewName = true)
    {
        try
        {
            if (setViewName)
            {
                this.SetViewName(view, ViewName, viewNamePrefix);
            }

            view.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).SetParameterValue(viewConfigItem.CropRegionVisible);
            view.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).SetParameterValue(viewConfigItem.CropViewEnabled);
            SetViewDetail(view, ViewDetailLevel.Fine);
            this.FillSmartViewTypeParameter(view);

            //-------------------------------SETUP VIEW TYPE, VIEW USER TEMPLATE ETC----------------------------

            var allViewTemplates = SmartViewConfig.InitAllViewTemplatesInner(_doc);
            // The view type is applied before the view template, and either step is skipped when
            // its setting is null.
            this.ViewTypeTemplate?.ApplyTo(view);
            this.ViewTemplate?.ApplyTo(view, allViewTemplates);
            // Only 3D views receive the lock setting, taken from config.Lock3DViews.
            if (view is View3D)
            {
                new ViewLocker().Set3DViewLock(view as View3D, config.Lock3DViews);
            }
        }
        catch (Exception e)
        {
            throw;
        }
    }

    /// <summary>
    /// Writes the detail level as its integer value. A null view is ignored and any exception is
    /// swallowed, so a failure leaves the view's level unchanged.
    /// </summary>
    public static void SetViewDetail(View view, ViewDetailLevel detailLevels)
    {
        try
        {
            if (view != null)
            {
                view.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL, (int)detailLevels);
            }
        }
        catch (Exception e)
        {
            return;
        }
    }

    #endregion

    #region SMART TAGS FOR VIEWS DATA

    /// <summary>
    /// Creates the smart-tag shared parameters in the view's document, then stores a SmartViewInfo
    /// built from this item on the view.
    /// </summary>
    private void FillSmartViewTypeParameter(View view, bool isMakeshifAssembly = false)
    {
        try
        {
            if (view != null)
            {
                SmartTagsSharedParameters.Create(view.Document);
                var info = new SmartViewInfo<SmartViewConfigItem>(this, isMakeshifAssembly);
                info.PersistOn(view);
            }
        }
        catch (Exception e)
        {
            throw;
        }
    }

    #endregion

    #region  FIELDS AND PROPERTIES

    private bool _isDuplicateConfigItem;

    [XmlIgnore]
    public bool IsDuplicateConfigItem
    {
        get => _isDuplicateConfigItem;
        // Notification is raised only when the value actually changes.
        set
        {
            bool propertyHasChanged = (_isDuplicateConfigItem != value);
            _isDuplicateConfigItem = value;

            if (propertyHasChanged)
            {
                OnPropertyChanged("IsDuplicateConfigItem");
            }
        }
    }

    /// <summary>
    /// The seven listed types cannot be dimensioned; every other type can.
    /// </summary>
    public bool IsViewDimensionable()
    {
        if (this.AssemblieViewType != RevitAssemblyViewType.LookDown &&
            this.AssemblieViewType != RevitAssemblyViewType.DetailSpecial &&
            this.AssemblieViewType != RevitAssemblyViewType.AssemblyElevation &&
            this.AssemblieViewType != RevitAssemblyViewType.NoChange &&
            this.AssemblieViewType != RevitAssemblyViewType.Plan &&
            this.AssemblieViewType != RevitAssemblyViewType.FramedToCategory &&
            this.AssemblieViewType != RevitAssemblyViewType.FramedToRevitView)
        {
            return true;
        }

        return false;
    }

    private ViewSectionRotation _viewSectionRotationType;

    /// <summary>
    /// The assigned value is normalised by MigrateMinusRotate180IfNeeded before it is stored and
    /// announced, so reads return the migrated value.
    /// </summary>
    public ViewSectionRotation ViewSectionRotationType
    {
        get => _viewSectionRotationType;
        set
        {
            _viewSectionRotationType = value;
            _viewSectionRotationType = _viewSectionRotationType.MigrateMinusRotate180IfNeeded();
            OnPropertyChanged("ViewSectionRotationType");
        }
    }

    private bool _rotateSlopedElements;

    /// <summary>
    /// The getter is true only when the stored flag is set and the option is visible, meaning the
    /// type is neither Plan nor Detail. The stored flag survives a type change. XmlSerializer
    /// writes the combined value from the getter.
    /// </summary>
    public bool RotateSlopedElements
    {
        get => _rotateSlopedElements && this.IsRotateSlopedVisible;
        set
        {
            _rotateSlopedElements = value;
            OnPropertyChanged("RotateSlopedElements");
        }
    }

    #endregion
}
