/*
 * Backs the dialog that starts inserting smart details for one configuration type and document. It
 * wraps a SmartDetailsFilterConfigurationsByGroupVm, re-raises each property change that object
 * reports as its own, and rebuilds it after the configurations editor behind ShowConfigs returns.
 * While SmartDetailsToolType.IsMepHanges() holds, each SelectedConfigurationName change refreshes
 * a 96-pixel preview of the family type assigned in the chosen configuration. The first rule of
 * the selected configuration gives the category that shows the load-families button and picks the
 * library item, and LoadFamilies needs SetFamilyLoader to have been called first.
 */
using GarveDex.CommonControls.LoadFamilies;
using GarveDex.ElementUtils;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Ac.Mui.Extentions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WinForms = System.Windows.Forms;
using WinDrawing = System.Drawing;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    public class StartInsertingVm: INotifyPropertyChanged
    {
        readonly Autodesk.Revit.DB.Document _doc;
        ICommand _editType;
        /// <summary>
        /// Called by EditTypes with the selected configuration name; its result is ignored, and
        /// EditTypes does nothing while this is null.
        /// </summary>
        public Func<string, bool, SMResult> ShowConfigs;
        SmartDetailsConfigurationType _configType;

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }
        /// <summary>
        /// Created on first read; it can always execute and only runs EditTypes.
        /// </summary>
        public ICommand EditType { get { return _editType ?? (_editType = new RelayCommandWithRS((object param) => { EditTypes(); }, (object param) => { return true; })); } set { _editType = value; } }
        private int _validCount;
        public int ValidCount { get{ return _validCount; } set { _validCount = value; OnPropertyChanged("ValidCount"); } }
        public string PluralElementValidCount
        {
            get
            {
                // Only a count of exactly one gets the singular caption, so 0 and 2 both read as
                // plural.
                if (ValidCount == 1) return Localization.GetString("globalCaptionElement", "element");
                return Localization.GetString("globalCaptionElements", "elements");
            }
        }
        public void EditTypes()
        {
            if(ShowConfigs!=null)
            {
                // Runs the editor first so that the reload below sees any configurations saved in
                // it.
                ShowConfigs(GroupsAndConfigurations.SelectedConfigurationName, true);

                // Reloads from the path given by
                // DetailsConfigurationManagerBase.GetConfigurationPath, not from the constructor's
                // path, and keeps the old group and selected name. Assigning through the property
                // moves the change handler to the new instance.
                GroupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(this._configType, SmartDetailsConfigurationRepositoryFactory.Get(DetailsConfigurationManagerBase.GetConfigurationPath(_configType), _doc, _configType),
                             ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType), null, GroupsAndConfigurations.CurrentGroup, GroupsAndConfigurations.SelectedConfigurationName);
            }
        }

        bool _showWarnings;
        public bool ShowWarnings { get => _showWarnings; set { _showWarnings = value; OnPropertyChanged("ShowWarnings"); } }

        public bool ShowNotes { get; set; }

        public string LabelSmartDetailsPossibleCategories
        {
            get
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    string availableCtegorieLabelTemplate = Localization.GetString("globalCaptionDetailsAvailableCategories");
                    // Joins the label of each supported host category, e.g. A, B and C become "A,
                    // B, C"; Aggregate without a seed needs at least one category.
                    string categories = SmartDetailSupportedCategories.GetSmartDetailBasedToolSupportedHostCategories(false).Select(x => _doc.GetLabelForBuiltinCategory(x)).Aggregate((a, b) => { return a + ", " + b; });
                    return string.Format(availableCtegorieLabelTemplate, categories);
                }
                return Localization.GetString("labelSmartDetailsPossibleCategories");
            }
        }

        DimensioningConfigItem _dimesnioningConfig = new DimensioningConfigItem();
        public SelectedElementsForInserting SelectedInfo { get; set; } = new SelectedElementsForInserting();
        public string InfoLabel { get; set; } = "";
        public StartInsertingVm(SmartDetailsConfigurationType configType, Autodesk.Revit.DB.Document doc, string path, string defaultFilePath = "",
             ConfigurationGroupItem currentGroup=null, string activeGroupName=null)
        {
            this._configType = configType;
            this._doc = doc;
            // Without a current group the selection starts from activeGroupName; with one, that
            // group is kept and the repository's default configuration is selected.
            if (currentGroup == null)
            {
                _groupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(this._configType, SmartDetailsConfigurationRepositoryFactory.Get(path, doc, _configType),
                         ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType), activeGroupName);     
            }
            else
            {
                var rep = SmartDetailsConfigurationRepositoryFactory.Get(path, doc, _configType);
                _groupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(this._configType, rep,
                         ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType), null, currentGroup, rep.DefaultConfigInfo.ConfigurationName);
            }
            // Subscribes on the field directly, since there is no earlier instance to unsubscribe
            // from.
            _groupsAndConfigurations.PropertyChanged += GroupsAndConfigurations_PropertyChanged;

            // No view is subscribed yet, so the effect here is the first preview image update
            // inside OnPropertyChanged.
            OnPropertyChanged("SelectedConfigurationName");
        }

        public DimensioningConfigItem DimesnioningConfig
        {
            get
            {
                return _dimesnioningConfig;
            }
            set
            {
                _dimesnioningConfig = value;
            }
        }

        SmartDetailsFilterConfigurationsByGroupVm _groupsAndConfigurations;
        public SmartDetailsFilterConfigurationsByGroupVm GroupsAndConfigurations
        {
            get => _groupsAndConfigurations;
            set
            {
                // Detaches from the replaced instance so its later changes are no longer
                // forwarded.
                if (_groupsAndConfigurations != null) _groupsAndConfigurations.PropertyChanged -= GroupsAndConfigurations_PropertyChanged;
                _groupsAndConfigurations = value;
                OnPropertyChanged("GroupsAndConfigurations");
                if (_groupsAndConfigurations != null)
                {
                    _groupsAndConfigurations.PropertyChanged += GroupsAndConfigurations_PropertyChanged;
                    // Lets bindings and the type preview pick up the new instance's selection.
                    OnPropertyChanged("SelectedConfigurationName");
                }
            }
        }

        private void GroupsAndConfigurations_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Forwards the inner name unchanged, so a change to SelectedConfigurationName there
            // also drives the preview update below.
            OnPropertyChanged(args?.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public Visibility TypePreviewVisibility => SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() ? Visibility.Visible : Visibility.Collapsed;

        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }

            // If no configuration has the selected name, null is passed and the preview is
            // cleared.
            if (name == "SelectedConfigurationName" && TypePreviewVisibility == Visibility.Visible)
                SetTypePreviewImage(_groupsAndConfigurations.AvailableConfigurations.FirstOrDefault(x => x.ConfigurationName == _groupsAndConfigurations.SelectedConfigurationName));
        }
        private void SetTypePreviewImage(SmartDetailsConfiguration config)
        {
            int previewSize = 96;
            // Uses the first rule that inserts details and has a type assigned; a null
            // configuration or rule list yields no rule.
            var rule = config?.Rules?.FirstOrDefault(r => r.DetailSettings.IsInsertDetailsAndHasTypeAssigned());

            if (rule != null && _doc != null)
            {
                var ft = CollectorUtils.GetElement(_doc, rule.DetailSettings.FamilySymbolId) as ElementType;
                if (ft != null)
                {
                    // Revit renders the type's preview at 96 by 96; the using disposes the bitmap
                    // even after the return below.
                    using (var bitmap = ft.GetPreviewImage(new WinDrawing.Size(previewSize, previewSize)))
                    {
                        if (bitmap != null)
                        {
                            // GetHbitmap creates a GDI bitmap that the caller must release, hence
                            // the DeleteObject in the finally block.
                            var hBitmap = bitmap.GetHbitmap();
                            try
                            {
                                // The WPF image is built from the handle before the finally block
                                // deletes it.
                                TypePreviewImage = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(previewSize, previewSize));
                                return;
                            }
                            finally
                            {
                                try { DeleteObject(hBitmap); } catch { }
                            }
                        }
                    }
                }
            }
            // Reached when there is no suitable rule, element type or bitmap, so a stale preview
            // never stays visible.
            TypePreviewImage = null;
        }
        [DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr hObject);
        
        ImageSource _typePreviewImage;
        public ImageSource TypePreviewImage { get => _typePreviewImage; set { _typePreviewImage = value; OnPropertyChanged(nameof(TypePreviewImage)); }}

        /// <summary>
        /// Falls back to allcategories when no configuration has the selected name.
        /// </summary>
        public SelectCategory GetSelectedCategory1stRule()
        {
            var config = this.GroupsAndConfigurations.AvailableConfigurations.FirstOrDefault(x => x.ConfigurationName == this.GroupsAndConfigurations.SelectedConfigurationName);
            if (config != null)
            {
                var category = config.Rules.FirstOrDefault().DetailSettings.SelectCategory;
                // A first rule whose detail family symbol resolves also gives allcategories,
                // whatever category it stores.
                if (config.Rules.FirstOrDefault().GetDetailFamilySymbol(null) != null)  return SelectCategory.allcategories;
                return category;
            }
            return SelectCategory.allcategories;
        }

        public bool BtnLoadFamiliesVisibilityDisplay1stTime {get; set;}
        public Visibility BtnLoadFamiliesVisibility
        {
            get
            {
                // Visible only when the flag is set, IsMepHanges holds, the type is WorkShopDwg
                // and the category is structuralconnections or MechanicalEquipment, which by
                // GetSelectedCategory1stRule means the first rule has no resolvable family symbol.
                if (BtnLoadFamiliesVisibilityDisplay1stTime && SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() && this._configType == SmartDetailsConfigurationType.WorkShopDwg)
                {
                    SelectCategory category = GetSelectedCategory1stRule();
                    if (category == SelectCategory.structuralconnections || category == SelectCategory.MechanicalEquipment) {
                        return Visibility.Visible ;
                    }
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Must be called before LoadFamilies; otherwise invoking the null factory throws there,
        /// the exception is swallowed and the result is false.
        /// </summary>
        public void SetFamilyLoader(Func<LoadFramingTypesFromLibraryService> cLoadFamiliesAndSchedulesConstructor)
        {
            this._cLoadFamiliesAndSchedulesConstructor = cLoadFamiliesAndSchedulesConstructor;
        }

        private Func<LoadFramingTypesFromLibraryService> _cLoadFamiliesAndSchedulesConstructor;
        /// <summary>
        /// Returns true only after a library item was uploaded and the confirmation shown; every
        /// exception is swallowed and reported as false.
        /// </summary>
        public bool LoadFamilies()
        {
            try
            {
                SelectCategory category = GetSelectedCategory1stRule();
                var loader = this._cLoadFamiliesAndSchedulesConstructor();
                var startingfrom1TypeName = Localization.GetString("msgNoFamiliesInLibrary");
                string pathToDb = loader.GetPathToFamiyLibraryDatabase();
                var multiSelectModel = loader.GetLoadFamiliesViewModel(pathToDb);
                MultiSelectItemModel<string> itemTouse = null;
                // Items are found by fixed English text inside their display names; any other
                // category leaves no item and the method returns false.
                if (category == SelectCategory.structuralconnections)
                {
                    itemTouse = multiSelectModel.Items.Items.FirstOrDefault(x => x.DisplayName.Contains("Str. Connections"));
                }
                else if (category == SelectCategory.MechanicalEquipment)
                {
                    itemTouse = multiSelectModel.Items.Items.FirstOrDefault(x => x.DisplayName.Contains("Mechanical Equipment"));
                }

                if (itemTouse != null)
                {
                    // Runs before the upload, which is given the document and may change it.
                    loader.CommitTransactionIfNeeded();
                    // Marks only the chosen item for loading from the web before the upload reads
                    // the selection model.
                    itemTouse.IsSelectedWebLoad = true;
                    loader.UploadFromWeb(_doc, startingfrom1TypeName, pathToDb, multiSelectModel, itemTouse);
                    string caption = Localization.GetString("globalCaptionLoadFamilies");
                    // The localized template receives the item's display name as its placeholder.
                    WinForms.MessageBox.Show(string.Format(Localization.GetString("globalCaptionLoadFamiliesMessageBoxContent"), itemTouse.DisplayName), caption, WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
                    return true;
                }
            }
            catch { }
            // Reached when no library item matched or any step threw.
            return false;
        }
    }
}
