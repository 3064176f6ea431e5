/*
 * Holds the settings for one assembly view: its view type, whether to create a normal or free
 * view, names, templates, tagging, layer and crop settings. It is stored with XmlSerializer and
 * bound through INotifyPropertyChanged and IDataErrorInfo. Most setters store a value and raise
 * PropertyChanged. The view type and create-flag setters also call EnableDisableChanged, which
 * re-raises every derived Is...Enabled flag so bound controls re-read them. SetViewByConfig
 * applies the settings to a Revit view in a fixed order, and static helpers persist, read back or
 * copy view parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using System.ComponentModel;
using System.Windows;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Lock;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The XmlInclude lets XmlSerializer read and write AssemblyViewSheetConfigItem instances
    /// wherever this type is expected.
    /// </summary>
    [XmlInclude(typeof(AssemblyViewSheetConfigItem))]
    public class AssemblyViewConfigItem : ViewConfigItem, INotifyPropertyChanged, IDataErrorInfo, IViewConfigItem
    {
        public string ScheduleName
        {
            get
            {
                // A blank name is replaced on first read by the view type's description, a space
                // and the localized schedule word. The result is then kept, so a later view type
                // change does not alter it unless the AssemblieViewType setter rewrites it.
                if (string.IsNullOrWhiteSpace(_scheduleName))
                {
                    _scheduleName = _assemblieViewType.GetDescription() + " " + Ac.Mui.Localization.GetString("enumValueSingleCategorySchedule", "Schedule");
                }
                return _scheduleName;
            }
            set
            {
                _scheduleName = value;
                OnPropertyChanged("ScheduleName");
            }
        }

        /// <summary>
        /// This serialized configuration and the one wrapped by SmartDimensionsConfigurationVm
        /// below are separate instances when the item is constructed.
        /// </summary>
        public SmartDimensionsConfiguration SmartDimensionsConfiguration { get; set; } = new SmartDimensionsConfiguration();

        /// <summary>
        /// Marked XmlIgnore, so it is rebuilt from its initializer on every load and never written
        /// to the file.
        /// </summary>
        [XmlIgnore] 
        public SmartDimensionsConfigurationComboboxVm SmartDimensionsConfigurationVm { get; set; } = new SmartDimensionsConfigurationComboboxVm(new SmartDimensionsConfiguration()
        );

        private RevitAssemblyViewType _assemblieViewType = RevitAssemblyViewType.DETAIL;

        private bool _createView = true;

        private string _viewName = "";

        /// <summary>
        /// The default scale of 20 is what every item starts with, because ViewScale is XmlIgnore
        /// and is not restored from a file.
        /// </summary>
        private int _viewScale = 20;

        private string _scheduleName = "";

	    private SmartViews.ViewTemplateConfigItem _viewTemplate; 
        private ViewTypeConfigItem _viewTypeTemplate;
        private TagTemplateConfigItem _tagTemplate; 
        private TagTemplateConfigItem _tagTemplateSecond; 
        private TagTemplateConfigItem _tagTemplateThird; 
        private CategoryConfigItem _filterCategory;
        private DimensioningConfigItem _dimensioningTemplate;  
        private bool _tagOtherCategories;  
        private bool _createFreeView;
        private FrameLayerType _layerType;
        private AssemblyViewViewNumberId _viewNumber;
        private ScheduleViewTemplateType _scheduleViewTemplateType;
        private bool _isDuplicateConfigItem;
        private bool _isDuplicateSheetNameConfigItem;

        /// <summary>
        /// Defaults to 2 for new items and for files that do not contain the element.
        /// </summary>
        public int NumberOfVisibleLayers { get; set; } = 2;

        [XmlIgnore]
        public bool IsViewTemplateEnabled
        {
            get
            {
                // Enabled only when a normal or free view will be created and the type is not
                // MAKESHIFT_3D.
                return AssemblieViewType != RevitAssemblyViewType.MAKESHIFT_3D && IsCreateViewOrCreateFreeView();
            }

        }

        [XmlIgnore]
        public bool IsDuplicateConfigItem
        {
            get => _isDuplicateConfigItem;
            set
            {
                // PropertyChanged is raised only when the value actually changes, so repeated
                // duplicate checks don't refresh bindings needlessly.
                var change = _isDuplicateConfigItem != value;
                _isDuplicateConfigItem = value;
                if (change)
                {
                    OnPropertyChanged(nameof(IsDuplicateConfigItem));
                }
            }
        }

        [XmlIgnore]
        public bool IsDuplicateSheetNameConfigItem
        {
            get => _isDuplicateSheetNameConfigItem;
            set
            {
                // Same change-only notification as IsDuplicateConfigItem, kept separately for
                // sheet-name duplicates.
                var change = _isDuplicateSheetNameConfigItem != value;
                _isDuplicateSheetNameConfigItem = value;
                if (change)
                {
                    OnPropertyChanged(nameof(IsDuplicateSheetNameConfigItem));
                }
            }
        }

private TaggingConfigItem _taggingTemplate;

	private bool TaggingTemplateIsSet()
	{
		// A tagging template counts as set only when one exists and its GUID is not the "-1" value
		// used for none.
		return TaggingTemplate != null && TaggingTemplate.TaggingGUID.GUID != "-1";
	}

	[XmlIgnore]
		public bool IsDimensioningTemplateEnabled
		{ get
                {
                    // Dimensioning is offered only for view types that IsViewDimensionable
                    // accepts, and only when one of the create flags is on.
                    return IsViewDimensionable() && IsCreateViewOrCreateFreeView() ;
                }
        }


        [XmlIgnore]
        public bool IsTagTemplateEnabled
        {
            get { return IsDimensioningTemplateEnabled ; }
        }


        [XmlIgnore]
        public bool IsTagTemplateEnabledCheckBox
        {
            get
            {
                // The tag checkbox is additionally locked while a tagging template is chosen.
                // NotifyTaggingPropertyChanged must be called after tagging changes so this flag
                // is re-read.
                return IsDimensioningTemplateEnabled  && !TaggingTemplateIsSet();
            }
        }


      [XmlIgnore]
      public bool IsTaggingTemplateEnabled
      {
          get
          {
              // Tagging is offered only while the tag template does not create tags itself. The
              // two choices exclude each other through this flag and IsTagTemplateEnabledCheckBox.
              return !TagTemplate.CreateTag;
          }
      } 


        public bool IsViewDimensionable()
        {
            // Three-dimensional, perspective, sheet and LEGGEN types cannot carry dimensions.
            // Every other view type returns true.
            if (AssemblieViewType != RevitAssemblyViewType.MAKESHIFT_3D 
                && AssemblieViewType != RevitAssemblyViewType.VISTA
                && AssemblieViewType != RevitAssemblyViewType.AXONOMETRISCH_HOOG
                && AssemblieViewType != RevitAssemblyViewType.AXONOMETRISCH_LAAG
                && AssemblieViewType != RevitAssemblyViewType.SHEET
                && AssemblieViewType != RevitAssemblyViewType.PERSPECTIEF
                && AssemblieViewType != RevitAssemblyViewType.LEGGEN)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        [XmlIgnore]
        public bool IsViewNameEnabled
        {
            get
            {
                try
                {
                    // For example, a SHEET item with CreateView on yields false, while a DETAIL
                    // item with only CreateFreeView on yields true. Any exception while evaluating
                    // also yields false.
                    if (IsCreateViewOrCreateFreeView()
                        && AssemblieViewType != RevitAssemblyViewType.MAKESHIFT_3D
                        )
                    {
                        if (AssemblieViewType == RevitAssemblyViewType.SHEET)
                            return false;
                        return true;
                    }
                }
                catch
                {

                }
                return false;
            }

        }


      [XmlIgnore]
        public bool IsCreateFreeViewEnabled
        {
	        get
	        {
		        try
		        {
                    // Section view types always allow a free view.
                    if (
						AssemblyViewTypeUtiltes.IsSectionView(AssemblieViewType)
                        )
                    {
                        return true;
                    }

                    // For any other type, reading this property clears a set CreateFreeView flag
                    // directly on the field. It then raises the enable notifications, so the
                    // getter changes state as a side effect.
                    if (CreateFreeView)
                    {
                        _createFreeView = false;
                        EnableDisableChanged();
                    }
                }
		        catch (Exception exc)
		        {

		        }

		        return false;
	        }
        }

        [XmlIgnore]
        public string VisibilityOfRow
        {
            get
            {
                // The visibility strings bind to row visibility. "Collapsed" hides the row, and
                // the empty string leaves the row's own visibility in place. The general row is
                // hidden for LEGGEN and for schedule types.
                if (AssemblieViewType == RevitAssemblyViewType.LEGGEN
                    || AssemblyViewTypeUtiltes.IsSchedule(AssemblieViewType))
                {
                    return Visibility.Collapsed.ToString();
                }

                return "";
            }
        }

        [XmlIgnore]
        public string VisibilityOfRowForSheetGrid
        {
            get
            {
                // The sheet grid row shows only for LEGGEN.
                if (AssemblieViewType != RevitAssemblyViewType.LEGGEN)
                {
                    return Visibility.Collapsed.ToString();
                }

                return "";
            }
        }

        [XmlIgnore]
        public string VisibilityOfRowForScheduleGrid
        {
            get
            {
                // The schedule grid row shows only for schedule types.
                if (!AssemblyViewTypeUtiltes.IsSchedule(AssemblieViewType))
                {
                    return Visibility.Collapsed.ToString();
                }

                return "";
            }
        }

        public FrameLayerType LayerType
        {
	        get { return _layerType; }
	        set
	        {
                _layerType = value;
                OnPropertyChanged("LayerType");
            }
        }

        public bool CreateView
        {
            get { return _createView; }
            set
            {
				// CreateView and CreateFreeView exclude each other. Turning this on first clears
				// CreateFreeView through its setter, which raises its own notifications. Turning
				// it off leaves CreateFreeView untouched, so both can end up false.
				if (value)
				{
					if (CreateFreeView)
						CreateFreeView = false;
				}

				this._createView = value;
                OnPropertyChanged("CreateView");
                EnableDisableChanged();
            }
        }

  

        public bool CreateFreeView
        {
	        get { return _createFreeView; }
	        set
	        {
				// A free view exists only for section view types. For any other type the flag is
				// forced false whatever value is given; a value read from a file (before its view
				// type, which follows it there) is kept.
				if (IsDeserializing || AssemblyViewTypeUtiltes.IsSectionView(AssemblieViewType))
				{
					// Turning the free view on clears CreateView. The CreateView setter with false
					// does not touch CreateFreeView again, so there is no recursion.
					if (value)
					{
						if (CreateView)
							CreateView = false;
					}

					this._createFreeView = value;
				}
				else
				{
					this._createFreeView = false;
				}

				OnPropertyChanged("CreateFreeView");
		        EnableDisableChanged();
	        }
        }


        public string ViewName
        {
            get
            {
                // A blank name falls back to the current view type's description and is cached.
                // The setter raises no notification, so callers that change it must raise
                // "ViewName" themselves, as the AssemblieViewType setter does.
                if (string.IsNullOrWhiteSpace(_viewName))
                {
                    _viewName = _assemblieViewType.GetDescription();
                }
                return _viewName;
            }
            set
            {
                this._viewName = value;
            }
        }

        /// <summary>
        /// XmlIgnore means the scale is never serialized and always starts at the field default of
        /// 20 after a load.
        /// </summary>
        [XmlIgnore]
        public int ViewScale
        {
            get { return _viewScale; }
            set
            {
                this._viewScale = value;
            }
        }

	    public SmartViews.ViewTemplateConfigItem ViewTemplate
        {
            get { return _viewTemplate; }
            set
            {
                _viewTemplate = value;
                OnPropertyChanged("ViewTemplate");
            }
	    }

	    public ViewTypeConfigItem ViewTypeTemplate
	    {
		    get { return _viewTypeTemplate; }
		    set
		    {
				this._viewTypeTemplate = value;
		    }
	    }

        [XmlIgnore]
        public CategoryConfigItem FilterCategory
	    {
		    get { return _filterCategory; }
		    set
			{
				this._filterCategory = value;
			}
	    }

	    public DimensioningConfigItem DimensioningTemplate
        {
            get { return _dimensioningTemplate; }
            set
            {
                _dimensioningTemplate = value;
                OnPropertyChanged("DimensioningTemplate");
            }
        }

        /// <summary>
        /// Setting goes through DimensioningTemplate so the "DimensioningTemplate" notification is
        /// raised. Both properties share one backing field.
        /// </summary>
        [XmlIgnore]
        public DimensioningConfigItem DimensioningTemplateUnitDependent
        {
	        get { return _dimensioningTemplate; }
	        set
	        {
                DimensioningTemplate = value;
	        }
        }

        public void SetTaggingConfigurations(List<VM.GuidAndName> allTemplates)
		{
			// TaggingTemplate creates an empty TaggingConfigItem when none exists, so both calls
			// always have an object. The host link lets the GUID item refer back to this
			// configuration.
			TaggingTemplate.SetTaggingConfigurations(allTemplates);
			TaggingTemplate.TaggingGUID.MyHost = this;
		}

        public TaggingConfigItem TaggingTemplateUnitDependent
        {
	        // Returns the raw field without the lazy creation done by TaggingTemplate, so it can
	        // be null.
	        get { return _taggingTemplate; }
        }

        public TaggingConfigItem TaggingTemplate
        {
	        get
	        {
                if (_taggingTemplate == null)
                {
                    _taggingTemplate = new TaggingConfigItem();
                }

                return _taggingTemplate;
	        }
	        set
	        {
                _taggingTemplate = value;
                OnPropertyChanged("TaggingTemplate");
	        }
        }

		public void NotifyTaggingPropertyChanged()
		{
				// IsTaggingTemplateEnabled is raised only here and not by EnableDisableChanged.
				OnPropertyChanged("IsTagTemplateEnabledCheckBox");
				OnPropertyChanged("IsTaggingTemplateEnabled");
			}

        public TagTemplateConfigItem TagTemplate
        {
	        get { return _tagTemplate; }
	        set
	        {
		        // MyHost is assigned only when the field is still null, which means the first
		        // non-null template set. Later replacements are stored without being given a host
		        // here.
		        if (_tagTemplate == null  && value != null)
		        {
			        value.MyHost = this;
		        }

		      
                
				_tagTemplate = value;
                OnPropertyChanged("TagTemplate");
            }
        }

		public TagTemplateConfigItem TagTemplateSecond
        {
	        get { return _tagTemplateSecond; }
	        set
	        {
		        _tagTemplateSecond = value;
                OnPropertyChanged("TagTemplateSecond");
	        }
        }

        public TagTemplateConfigItem TagTemplateThird
        {
	        get { return _tagTemplateThird; }
	        set
	        {
		        _tagTemplateThird = value;
                OnPropertyChanged("TagTemplateThird");
	        }
        }

        private ViewSectionRotation _viewSectionRotationType;
        public ViewSectionRotation ViewSectionRotationType
        {
            get { return _viewSectionRotationType; }
            set
            {
                // The migration runs on every assignment, including values read from XML.
                _viewSectionRotationType = value;

                // Migrate legacy minus values
                _viewSectionRotationType = ViewSectionRotationExtensions.MigrateMinusRotate180IfNeeded(_viewSectionRotationType);

                OnPropertyChanged("ViewSectionRotationType");
            }
        }

        private int _layerNumber;
        public int LayerNumber
        {
            get { return _layerNumber; }
            set
            {
                _layerNumber = value;
                OnPropertyChanged("LayerNumber");
            }
        }

        private bool _isSelected;
        [XmlIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Set by the parameterless constructor that XmlSerializer uses. It stays true until
        /// AssemblieViewType receives a value different from its current one. If the stored type
        /// equals the DETAIL default, the setter body does not run and the flag remains set.
        /// </summary>
        private bool IsDeserializing;

        public RevitAssemblyViewType AssemblieViewType
        {
            get { return _assemblieViewType; }
            set
            {
                // Assigning the same type does nothing: no renaming, no notifications, and
                // IsDeserializing is not cleared.
                if (_assemblieViewType != value)
                {
                    _assemblieViewType = value;

                    // When the global rename option is off, names are only filled if blank.
                    if (!GLOBAL_SETTINGS.ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED)
                    {
						if (string.IsNullOrWhiteSpace(ViewName))
                        {
                            ViewName = _assemblieViewType.GetDescription();
                        }
                    }
                    else if (AssemblieViewType != RevitAssemblyViewType.LEGGEN && !IsDeserializing)
                    {
                        // With the option on, both names are rewritten from the new type for an
                        // interactive change. For a type described as D, ViewName becomes D and
                        // ScheduleName becomes D plus a space and the localized schedule word.
                        // LEGGEN and values read from XML keep their names.
                        var name = _assemblieViewType.GetDescription();
                        ScheduleName = name + " " + Ac.Mui.Localization.GetString("enumValueSingleCategorySchedule", "Schedule");
                        ViewName = name;
                    }

                    OnPropertyChanged("ViewName");


                    // Cleared only after the rename decision, so the first type read from a file
                    // never renames. Every later change by the user is treated as interactive.
                    IsDeserializing = false;
                    EnableDisableChanged();
                    // The type filters the crop list, so the selection is reset to the first entry
                    // of the newly filtered list.
                    RefreshCropSettingsViews();

                    OnPropertyChanged("AssemblieViewType");
                }
            }
        }

        private void RefreshCropSettingsViews()
        {
            OnPropertyChanged("CropSettingsViews");
            // For an empty list FirstOrDefault gives null, and the SelectedCropSettingsView getter
            // then turns that into the "none" entry.
            SelectedCropSettingsView = CropSettingsViews.FirstOrDefault();
        }

        private void EnableDisableChanged()
        {
            // Raises every flag derived from the view type and create flags. Call it after any
            // change to AssemblieViewType, CreateView or CreateFreeView, or bound controls keep
            // stale enabled states.
            OnPropertyChanged("IsDimensioningTemplateEnabled");
            OnPropertyChanged("IsTagTemplateEnabled");
            OnPropertyChanged("IsTagTemplateEnabledCheckBox");
            OnPropertyChanged("IsViewTemplateEnabled");
            OnPropertyChanged("IsViewNameEnabled");
            OnPropertyChanged(nameof(IsCreateFreeViewEnabled));
            OnPropertyChanged(nameof(IsCropSettingsViewsEnabled));
        }

        public AssemblyViewConfigItem()
        {
            // XmlSerializer calls this constructor, so items read from a file start in
            // deserializing mode.
            IsDeserializing = true;
        }

        public AssemblyViewConfigItem(RevitAssemblyViewType viewType, bool createView, string viewName, bool createFreeView = false) : this()
        {
            // Clears the deserializing flag before setting the type, so a non-DETAIL type here may
            // rename the item. The fields that follow are then written directly, bypassing the
            // setters' exclusion checks and notifications. The given viewName therefore overrides
            // any name the type setter produced.
            IsDeserializing = false;
            AssemblieViewType = viewType;
            this._createView = createView;
            this._viewName = viewName;
            this._viewTemplate = new SmartViews.ViewTemplateConfigItem(viewType);
            this._viewTypeTemplate = new ViewTypeConfigItem(ElementId.InvalidElementId);
            this._createFreeView = createFreeView;
        }

        [XmlIgnore]
        public Document _doc { get; set; }

        private bool _updateView = true;

        public void SetDoc(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Applies this configuration to a Revit view. The steps run in order: name, fine detail
        /// level, persisting the config on the view, view type template, then view template,
        /// rotation and finally the 3D lock. An exception at any step skips the remaining ones
        /// without being reported.
        /// </summary>
        public void SetViewByConfig(Autodesk.Revit.DB.View view, AssemblyViewConfig config, AssemblyData assemblyData, bool isUpdate = false, bool allowRotateOfNotRevitViews = true, string viewNamePrefix = "", bool isMakeshifAssembly = false, bool setViewName = true)
        {
            try
            {
                if (setViewName)
                {
                    SetViewName(view, ViewName, viewNamePrefix);
                }


                SetViewDetail(view, ViewDetailLevel.Fine);
                // Persisting here writes AssemblyViewInfo onto the view. GetViewType and
                // GetLayerType later read it back from that view.
                FillAssemblyViewTypeParameter(view, isMakeshifAssembly);

                {
                    ViewTypeTemplate?.ApplyTo(view);
                    ViewTemplate?.ApplyTo(view);
                }
                AssemblyViewRotater viewRotater = new AssemblyViewRotater(AssemblieViewType, this);
                // The 180-degree flip happens only when a view is first created, not on update,
                // and only if allowed and the type is a flippable section. This keeps a view that
                // is updated again and again from being turned over each time.
                if (!isUpdate & allowRotateOfNotRevitViews && AssemblyViewTypeUtiltes.IsFlipableSection(AssemblieViewType) )
                {
                    viewRotater.FlipSectionViewer180(view as ViewSection);
                }
                
                // Rotation runs on both creation and update and receives isUpdate so it can tell
                // them apart.
                viewRotater.RotateViewSection(view, config,assemblyData, isUpdate, isMakeshifAssembly);

                if (view is View3D)
                {
                    ViewLocker viewLocker = new ViewLocker();
                    viewLocker.Set3DViewLock(view as View3D,config.Lock3DViews);
                }
            }
            catch
            {

            }
        }

        private void FillAssemblyViewTypeParameter(View view, bool isMakeshifAssembly = false)
        {
            try
            {
                if (view != null)
                {
                    // The shared parameters are created in the view's document before the info is
                    // written, since persisting needs them.
                    AssemblyViewSharedParameters.Create(view.Document);
                    SmartTagsSharedParameters.Create(view.Document);

                    
                    var assemblyViewInfo = new AssemblyViewInfo(this, isMakeshifAssembly);
                    assemblyViewInfo.PersistOn(view);
                }
            }
            catch
            {

            }
        }

		public static FrameLayerType GetLayerType(View view)
        {
			
			var result = FrameLayerType.INVALID;
            try
            {
	            if (view != null)
	            {
					// Returns the layer type stored by FillAssemblyViewTypeParameter. A null view,
					// a view without stored info, or an exception yields FrameLayerType.INVALID.
					var info = AssemblyViewInfo.GetPersisted(view);
                    if (info != null)
                    {
                        return info.LayerType;
                    }

                }
            }
            catch
            {

            }
            return result;
        }


		public static RevitAssemblyViewType GetViewType(View view)
        {
            var result = RevitAssemblyViewType.MAKESHIFT_3D;
            try
            {
                var infoCustom = AssemblyViewInfo.GetPersisted(view);

                //old version data
                if (infoCustom == null)
                {
                    var infoAssetView = SmartViewInfo<SmartViewConfigItem>.GetPersisted(view);
                    if (infoAssetView != null)
                        return infoAssetView.AssemblieViewType;
                }

                return GetViewType(infoCustom);
            }
            catch
            {

            }
            return result;
        }

        public static RevitAssemblyViewType GetViewType(AssemblyViewInfo info)
        {
            // MAKESHIFT_3D is the fallback type for null info or an exception.
            var result = RevitAssemblyViewType.MAKESHIFT_3D;
            try
            {
                if (info != null)
                {
                    return info.AssemblieViewType;
                }
            }
            catch
            {

            }
            return result;
        }

        public static void CopyDetailLevel(View viewCopyTo, View viewCopyFrom)
        {
            try
            {
                if (viewCopyFrom != null && viewCopyTo != null)
                {

                    // The detail level is copied as its integer parameter value. Nothing happens
                    // if either view is null.
                    viewCopyTo.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL,
                        viewCopyFrom.GetParameterValueAsInteger(BuiltInParameter.VIEW_DETAIL_LEVEL));
                }
            }
            catch
            {

            }
        }

        public static void CopyFarClipOffset(View viewCopyTo, View viewCopyFrom)
        {
            try
            {
                if (viewCopyFrom != null && viewCopyTo != null)
                {
                    // Copies the far clip offset as a double.
                    viewCopyTo.SetParameterValue(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR,
                        viewCopyFrom.GetParameterValueAsDouble(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR));
                }
            }
            catch
            {

            }
        }

		public static void CopyHideAtScalesCoarserThatParameter(View viewCopyTo, View viewCopyFrom)
        {
            try
            {
                if (viewCopyFrom != null && viewCopyTo != null)
	            {
                    // Reads the source's annotation-reduction integer and writes it through
                    // SetHideAtScalesCoarserThatParameter.
                    AssemblyViewConfigItem.SetHideAtScalesCoarserThatParameter(viewCopyTo,
	                    viewCopyFrom.GetParameterValueAsInteger(BuiltInParameter.VIEW_DETAIL_LEVEL_ANNOTATION_REDUCTION, 100));

	            }
			}
            catch
            {

            }
        }

		public static void SetHideAtScalesCoarserThatParameter(View view, int value)
        {
            try
            {
                if (view != null)
	            {
		            view.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL_ANNOTATION_REDUCTION, value);
	            }
			}

            catch
            {

            }
        }
		public static void SetViewDetail(View view, ViewDetailLevel detailLevels)
        {
            try
            {
                if (view != null)
                {
                    // The enum is written as its integer value to the built-in detail level
                    // parameter.
                    view.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL, (int)detailLevels);
                }
            }

            catch
            {

            }
        }

        public static void HideViewsOnView(View view)
        {
            try
            {
                if (view != null)
                {
                    // Hides, in the given view, the views that the collector reports as belonging
                    // to it. Failures are swallowed.
                    var list = GarveDex.ElementUtils.CollectorUtils.GetViewsBelongingToView(view); 
                    view.HideElements(list);
                }
            }

            catch
            {

            }
        }

        internal void HideViewsInView(List<Element> list, View view)
        {
            try
            {
                // No null checks here: a null list or view ends in the empty catch.
                view.HideElements(list);
            }

            catch
            {

            }
        }

        internal static void CopyDetailNumber(View neededView, View templateView)
        {
            try
            {
                // The detail number is copied as a string. Either view being null is absorbed by
                // the catch.
                neededView.SetParameterValue(BuiltInParameter.VIEWER_DETAIL_NUMBER,
                    templateView.GetParameterValueString(BuiltInParameter.VIEWER_DETAIL_NUMBER));

            }
            catch
            {

            }
        }


#region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(string name)
		{
			// Copying the handler to a local first avoids a race in which the last subscriber
			// detaches between the null check and the call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion


        public string Error
        {
            // IDataErrorInfo with an empty Error and a null indexer result reports no validation
            // errors to WPF bindings.
            get { return string.Empty; }
        }

		public bool TagOtherCategories
		{
			get { return _tagOtherCategories; }
			set
			{
				this._tagOtherCategories = value;
				OnPropertyChanged("TagOtherCategories");
			}
		}

		private bool _insertGrids;
        public bool InsertGrids
		{
			get { return _insertGrids; }
			set
			{
				this._insertGrids = value;
				OnPropertyChanged("InsertGrids");
			}
		}

		public bool IsGridsInsertable()
		{
			// Grids are inserted only when requested and the global state is not floor or roof.
			return InsertGrids && !GLOBAL_STATE.IsFloorRoof();
		}

		private bool _gravityPointIsVisible;
		public bool GravityPointIsVisible
		{
			get { return _gravityPointIsVisible; }
			set
			{
				this._gravityPointIsVisible = value;
				OnPropertyChanged("GravityPointIsVisible");
			}
		}

		private bool _viewsAreVisible;
		public bool ViewsAreVisible
		{
			get { return _viewsAreVisible; }
			set
			{
				this._viewsAreVisible = value;
				OnPropertyChanged("ViewsAreVisible");
			}
		}



		public bool UpdateView
		{
			get { return _updateView; }
			set
			{
				this._updateView = value;
				OnPropertyChanged("UpdateView");
			}
		}

        public AssemblyViewViewNumberId ViewNumber
        {
            get { return _viewNumber; }
            set
            {
                this._viewNumber = value;
                OnPropertyChanged("ViewNumber");
            }
        }
        public ScheduleViewTemplateType ScheduleViewTemplateType
        {
            get { return _scheduleViewTemplateType; }
            set
            {
                if (_scheduleViewTemplateType != value)
                {
                    // A change of schedule template type drops the chosen view template id,
                    // because it belonged to the old type. When nothing subscribes to
                    // PropertyChanged, as with an item not yet bound, the id is kept.
                    if (ViewTemplate != null && PropertyChanged != null)
                        ViewTemplate.ViewTemplateId = ElementId.InvalidElementId;
                }

                this._scheduleViewTemplateType = value;
                OnPropertyChanged("ScheduleViewTemplateType");
            }
        }

        public string this[string columnName] 
		{
			get { return null; }
		}
		
		public bool IsCreateViewOrCreateFreeView()
        {
            return CreateView || CreateFreeView;
        }

        public bool IsCreateViewOrCreateFreeView(WorkshopViewType workshopViewType)
        {
            // FreeSectionView checks only the free-view flag, and every other workshop view type
            // checks only CreateView.
            if (workshopViewType == WorkshopViewType.FreeSectionView)
            {
                return CreateFreeView;
            }
            else
            {
                return CreateView;
            }
        }

        public bool IsCropSettingsViewsEnabled
        {
            get
            {
                // Crop settings are offered for every type except MAKESHIFT_3D and SHEET.
                return AssemblieViewType != RevitAssemblyViewType.MAKESHIFT_3D
                       && AssemblieViewType != RevitAssemblyViewType.SHEET;
            }
        }
        
        private List<CropSettingsView> _allCropSettingsViews;
        
        [XmlIgnore]
        public List<CropSettingsView> CropSettingsViews
        {
            get
            {
                // A new filtered list is built on every read. MAKESHIFT_3D keeps entries that are
                // not applicable, VISTA keeps entries whose group name contains "3D" or is empty,
                // and other types keep entries whose group name does not contain "3D". With no
                // list assigned the result is empty.
                var views = new List<CropSettingsView>();

                if (_allCropSettingsViews == null)
                {
                    views = new List<CropSettingsView>();
                }
                else if (AssemblieViewType == RevitAssemblyViewType.MAKESHIFT_3D)
                {
                    views = _allCropSettingsViews.Where(x => !x.IsApplicable()).ToList();
                }
                else if (AssemblieViewType == RevitAssemblyViewType.VISTA)
                {
                    views = _allCropSettingsViews
                        .Where(x => x.ViewGroupName.Contains("3D") || string.IsNullOrEmpty(x.ViewGroupName))
                        .ToList();
                }
                else
                {
                    views = _allCropSettingsViews
                        .Where(x => !x.ViewGroupName.Contains("3D"))
                        .ToList();
                }

                return views;
            }
            set
            {
                _allCropSettingsViews = value;
            }
        }

        private CropSettingsView _selectedCropSettingsView;

        public CropSettingsView SelectedCropSettingsView
        {
            get
            {
                // A missing selection, or one whose ViewId is not in a non-empty filtered list, is
                // replaced by a "none" entry with id "-1". For example, switching from VISTA to
                // DETAIL drops a selection from a 3D group.
                if (_selectedCropSettingsView == null ||
                    (CropSettingsViews.Count > 0 && CropSettingsViews.All(x => x.ViewId != _selectedCropSettingsView.ViewId)))
                {
                    _selectedCropSettingsView = new CropSettingsView(Ac.Mui.Localization.GetString("cNone"), "", "-1");
                }
                return _selectedCropSettingsView;
            }
            set
            {
                _selectedCropSettingsView = value;
                OnPropertyChanged(nameof(SelectedCropSettingsView));
            }
        }
    }
}
