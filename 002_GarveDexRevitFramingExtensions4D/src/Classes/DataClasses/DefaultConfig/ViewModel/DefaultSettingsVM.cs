/*
 * These view models let a settings form edit default framing options held in a ToolSettings
 * instance. Each group view model copies its slice of the model into bindable properties or
 * parameter rows in its constructor, and the model is changed only when that group's UpdateModel
 * is called. A form can therefore discard edits by never calling UpdateModel. The stud-spacing
 * group derives enabled and visible flags that exist only for the UI and are never written back.
 * The opening-element group shares one delete flag object between paired rows, so toggling one row
 * also toggles its partner.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Wpf.Extensions.ViewModels.MagicComboSelector;
using Autodesk.Revit.DB;
using System.Linq;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Edits how stud spacing restarts between openings and which elements join that calculation.
    /// Its visibility flags are computed once, in the constructor.
    /// </summary>
    public class StudSpacingRestartGroupSettingsVM :BindableBase
    {
        readonly ToolSettings _model;
        public StudSpacingRestartGroupSettingsVM(ToolSettings model)
        {
            _model = model;

            // Goes through the property setter rather than the field, so the two enabled flags are
            // computed from the initial alignment; setting the field alone would leave both flags
            // false.
            RestartFrom = _model.StudsBetweenOpeningOptions.AlignmentType;

            UseFirstLastSpacingDistance = _model.StudsBetweenOpeningOptions.UseFirstLastOffsetForOpenings;

            IncludeKingsWithNoSolid= _model.StudsBetweenOpeningOptions.IncludeZeroVolumeElements;

            // Visibility is read once from TreeNodesInfoVM and is not refreshed if that state
            // changes while the form is open.
            IncludeKingsWithNoSolidVisible = TreeNodesInfoVM.IsConcreteVisible();

            IncludeJoinedWallLayers = _model.IncludeJoinedWallLayersToConnectionCalculation;
            // Like the flag above, this is fixed at construction from GLOBAL_STATE.IsWall().
            IncludeJoinedWallLayersVisible = GLOBAL_STATE.IsWall();

        }

        private BetweenOpeningsStudAlignmentType _restartFrom;
        public BetweenOpeningsStudAlignmentType RestartFrom
        {
            get { return _restartFrom; }
            set {
                // Both dependent options are enabled only for SkipFirst; any other alignment
                // disables them but leaves their checked values unchanged.
                SetProperty(ref _restartFrom, value); IsUseFirstLastSpacingDistanceEnabled =  _restartFrom == BetweenOpeningsStudAlignmentType.SkipFirst;
                IsIncludeKingsWithNoSolidEnabled =  _restartFrom == BetweenOpeningsStudAlignmentType.SkipFirst;
            }
        }


        private bool _useFirstLastSpacingDistance;
        public bool UseFirstLastSpacingDistance
        {
            get { return _useFirstLastSpacingDistance; }
            set { SetProperty(ref _useFirstLastSpacingDistance, value); }
        }


        /// <summary>
        /// Derived from RestartFrom and not stored in the model.
        /// </summary>
        private bool _isUseFirstLastSpacingDistanceEnabled;
        public bool IsUseFirstLastSpacingDistanceEnabled
        {
            get { return _isUseFirstLastSpacingDistanceEnabled; }
            set { SetProperty(ref _isUseFirstLastSpacingDistanceEnabled, value); }
        }


        private bool _includeKingsWithNoSolid;
        public bool IncludeKingsWithNoSolid
        {
            get { return _includeKingsWithNoSolid; }
            set { SetProperty(ref _includeKingsWithNoSolid, value); }
        }


        /// <summary>
        /// UI-only flag; UpdateModel does not save it.
        /// </summary>
        private bool _includeKingsWithNoSolidVisible;
        public bool IncludeKingsWithNoSolidVisible
        {
            get { return _includeKingsWithNoSolidVisible; }
            set { SetProperty(ref _includeKingsWithNoSolidVisible, value); }
        }


        private bool _isIncludeKingsWithNoSolidEnabled;
        public bool IsIncludeKingsWithNoSolidEnabled
        {
            get { return _isIncludeKingsWithNoSolidEnabled; }
            set { SetProperty(ref _isIncludeKingsWithNoSolidEnabled, value); }
        }

        private bool _includeJoinedWallLayers;
        public bool IncludeJoinedWallLayers
        {
            get { return _includeJoinedWallLayers; }
            set { SetProperty(ref _includeJoinedWallLayers, value);  }
        }


        private bool _includeJoinedWallLayersVisible;
        public bool IncludeJoinedWallLayersVisible
        {
            get { return _includeJoinedWallLayersVisible; }
            set { SetProperty(ref _includeJoinedWallLayersVisible, value); }
        }

        /// <summary>
        /// Copies the four edited values back to the model. A disabled option is still written with
        /// whatever value it last held, so switching away from SkipFirst does not clear
        /// UseFirstLastOffsetForOpenings or IncludeZeroVolumeElements.
        /// </summary>
        public void UpdateModel()
        {
            _model.StudsBetweenOpeningOptions.AlignmentType = RestartFrom;
            _model.StudsBetweenOpeningOptions.UseFirstLastOffsetForOpenings= UseFirstLastSpacingDistance;
            _model.StudsBetweenOpeningOptions.IncludeZeroVolumeElements= IncludeKingsWithNoSolid;
            _model.IncludeJoinedWallLayersToConnectionCalculation= IncludeJoinedWallLayers;
        }
    }


    /// <summary>
    /// Edits minimum cut lengths and delete rules for cripple and trimmer studs, plus the distance
    /// from the opening bottom to the cut-out profile.
    /// </summary>
    public class OpeningElementsGroupSettingsVM : BindableBase
    {
        readonly ToolSettings _model;
        /// <summary>
        /// Rows are found again in UpdateModel by their Id strings, so an Id renamed in one place
        /// must be renamed in the other.
        /// </summary>
        public ObservableCollectionEx<OpeningElementSettingVM> OpeningElementsSettings { get; set; } = new ObservableCollectionEx<OpeningElementSettingVM>();
        /// <summary>
        /// Holds the single length parameter, keyed "OpeningDistanceFromBottomToCutOutProfile".
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> OtherSettings { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();


        public OpeningElementsGroupSettingsVM(ToolSettings model, Document doc)
        {
            _model = model;

            // Each SyncValueProperty is handed to two rows: deleteCrippleStuds to both cripple
            // rows and deleteTrimmerStuds to both trimmer rows. Checking delete on the top cripple
            // row therefore also checks it on the bottom cripple row.
            SyncValueProperty<bool> deleteCrippleStuds = new SyncValueProperty<bool>(model.DeleteCrippleStudsIfLenthLessThenMinimal);
            SyncValueProperty<bool> deleteTrimmerStuds = new SyncValueProperty<bool>(model.DeleteTrimmerStudsIfLenthLessThenMinimal);

            // GetValueOrDefault turns a null model length into 0, so a model value of null is
            // saved back as 0 after UpdateModel.
            OpeningElementSettingVM topCripple = new OpeningElementSettingVM() { Id = "TopCripple", ElementName = FramingLocalizationUtils.GetString("globalCaptionTopCripple"), MinimumCutLength = model.MinimalCripleCutLength.GetValueOrDefault(), IsDeleteCut = deleteCrippleStuds };
            OpeningElementsSettings.Add(topCripple);

            OpeningElementSettingVM bottomCripple = new OpeningElementSettingVM() { Id = "BottomCripple", ElementName = FramingLocalizationUtils.GetString("globalCaptionBottomCripple"), MinimumCutLength = model.MinimalBottomCripleCutLength.GetValueOrDefault(), IsDeleteCut = deleteCrippleStuds };
            OpeningElementsSettings.Add(bottomCripple);

            OpeningElementSettingVM topCrippleTrimmer = new OpeningElementSettingVM() { Id = "TopCrippleTrimmer", ElementName = FramingLocalizationUtils.GetString("globalCaptionTopTrimmer"), MinimumCutLength = model.MinimalTopTrimmerCutLength.GetValueOrDefault(), IsDeleteCut = deleteTrimmerStuds };
            OpeningElementsSettings.Add(topCrippleTrimmer);

            OpeningElementSettingVM bottomCrippleTrimmer = new OpeningElementSettingVM() { Id = "BottomCrippleTrimmer", ElementName = FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer"), MinimumCutLength = model.MinimalBottomTrimmerCutLength.GetValueOrDefault(), IsDeleteCut = deleteTrimmerStuds };
            OpeningElementsSettings.Add(bottomCrippleTrimmer);


            // The key given here must match the one passed to FindParameter in UpdateModel.
            RuleParameterExtended distanceToCutOutProfile = RuleParameterExtended.CreateDoubleLengthParameter("OpeningDistanceFromBottomToCutOutProfile", FramingLocalizationUtils.GetString("globalCaptionOpeningDistanceFromBottomToCutOutProfile"), model.OpeningDistanceFromBottomToCutOutProfile, doc,GLOBAL_STATE.IsWall());
            distanceToCutOutProfile.ToolTipDescription = "DefaultDataTemplateHalfLength";
            OtherSettings.Add(distanceToCutOutProfile);
        }

        public void UpdateModel(Document doc)
        {
            // FirstOrDefault with ?. would give null if no row had this Id, which would clear the
            // nullable model length. The constructor adds all four rows, so the lookup normally
            // finds one.
            _model.MinimalCripleCutLength = OpeningElementsSettings.FirstOrDefault(x => x.Id == "TopCripple")?.MinimumCutLength;
            _model.MinimalBottomCripleCutLength = OpeningElementsSettings.FirstOrDefault(x => x.Id == "BottomCripple")?.MinimumCutLength;
            _model.MinimalTopTrimmerCutLength = OpeningElementsSettings.FirstOrDefault(x => x.Id == "TopCrippleTrimmer")?.MinimumCutLength;
            _model.MinimalBottomTrimmerCutLength = OpeningElementsSettings.FirstOrDefault(x => x.Id == "BottomCrippleTrimmer")?.MinimumCutLength;

            // Only the top rows are read for the delete flags, because each bottom row holds the
            // same SyncValueProperty object. The ?? false covers a missing row or a null
            // IsDeleteCut.
            _model.DeleteCrippleStudsIfLenthLessThenMinimal = OpeningElementsSettings.FirstOrDefault(x => x.Id == "TopCripple")?.IsDeleteCut?.Value ?? false;
            _model.DeleteTrimmerStudsIfLenthLessThenMinimal = OpeningElementsSettings.FirstOrDefault(x => x.Id == "TopCrippleTrimmer")?.IsDeleteCut?.Value ?? false;

            // The parameter is looked up by key, and the current model value is passed to the
            // conversion along with the document.
            _model.OpeningDistanceFromBottomToCutOutProfile = OtherSettings.FindParameter("OpeningDistanceFromBottomToCutOutProfile").GetLenghtValueDoubleFromDoubleOfFractional(doc, _model.OpeningDistanceFromBottomToCutOutProfile);
        }
    }


    /// <summary>
    /// One row in the opening elements table. IsDeleteCut may be the same object as another row's,
    /// so setting its Value affects both rows.
    /// </summary>
    public class OpeningElementSettingVM : BindableBase
    {
        private string _id;
        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private string _elementName;
        public string ElementName
        {
            get { return _elementName; }
            set { SetProperty(ref _elementName, value); }
        }

        private double _minimumCutLength;
        public double MinimumCutLength
        {
            get { return _minimumCutLength; }
            set { SetProperty(ref _minimumCutLength, value); }
        }

        private SyncValueProperty<bool> _isDeleteCut;
        public SyncValueProperty<bool> IsDeleteCut
        {
            get { return _isDeleteCut; }
            set { SetProperty(ref _isDeleteCut, value); }
        }
    }


    /// <summary>
    /// Edits minimum opening sizes and whether partial opening analysis is enabled.
    /// </summary>
    public class FrameOpeningsGroupSettingsVM :BindableBase
    {
        readonly ToolSettings _model;

        public ObservableCollectionEx<RuleParameterExtended> OtherSettings { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();

        public FrameOpeningsGroupSettingsVM(ToolSettings model)
        {
            _model = model;

            // The four minimum sizes are copied into one row object. Edits stay on that object
            // until UpdateModel copies them back.
            OpeningsSetting = new FrameOpeningSettingVM() { SettingName = Ac.Mui.Localization.GetString("labelWidthHeight"),
            MinimumWindowSize = model.OpeningSizeLimits.MinimumWindowSize,
            MinimumDoorSize = model.OpeningSizeLimits.MinimumDoorSize,
            MinimumSystemOpeningSize = model.OpeningSizeLimits.MinimumSystemOpeningSize,
            MinimumGenericOpeningSize = model.OpeningSizeLimits.MinimumGenericOpeningSize
            };

            // Boolean row keyed "EnablePartialOpeningAnalysis"; UpdateModel reads it back by the
            // same key.
            RuleParameterExtended parameter1 = RuleParameterExtended.CreateBooleanParameter("EnablePartialOpeningAnalysis", FramingLocalizationUtils.GetString("labelEnablePartialOpeningAnalysis"), _model.OpeningSizeLimits.EnablePartialOpeningAnalysis, true);
            OtherSettings.Add(parameter1);
        }

        /// <summary>
        /// Assigned in the constructor. UpdateModel dereferences it without a null check, so
        /// replacing it with null would make saving throw.
        /// </summary>
        public FrameOpeningSettingVM OpeningsSetting { get; set; }

        /// <summary>
        /// Writes the four sizes and the partial-analysis flag back to OpeningSizeLimits.
        /// </summary>
        public void UpdateModel()
        {
            _model.OpeningSizeLimits.MinimumWindowSize = OpeningsSetting.MinimumWindowSize;
            _model.OpeningSizeLimits.MinimumDoorSize = OpeningsSetting.MinimumDoorSize;
            _model.OpeningSizeLimits.MinimumGenericOpeningSize = OpeningsSetting.MinimumGenericOpeningSize;
            _model.OpeningSizeLimits.MinimumSystemOpeningSize = OpeningsSetting.MinimumSystemOpeningSize;

            // UpdateBoolean finds the row by key and is also given the current model value.
            _model.OpeningSizeLimits.EnablePartialOpeningAnalysis = OtherSettings.UpdateBoolean("EnablePartialOpeningAnalysis", _model.OpeningSizeLimits.EnablePartialOpeningAnalysis);
        }

    }

    /// <summary>
    /// Carries the minimum window, door, generic and system opening sizes as a single editable row,
    /// labelled by SettingName.
    /// </summary>
    public class FrameOpeningSettingVM : BindableBase
    {
        private string _settingName;
        public string SettingName
        {
            get { return _settingName; }
            set { SetProperty(ref _settingName, value); }
        }


        private double _minimumWindowSize;
        public double MinimumWindowSize
        {
            get { return _minimumWindowSize; }
            set { SetProperty(ref _minimumWindowSize, value); }
        }


        private double _minimumDoorSize;
        public double MinimumDoorSize
        {
            get { return _minimumDoorSize; }
            set { SetProperty(ref _minimumDoorSize, value); }
        }

        private double _minimumGenericOpeningSize;
        public double MinimumGenericOpeningSize
        {
            get { return _minimumGenericOpeningSize; }
            set { SetProperty(ref _minimumGenericOpeningSize, value); }
        }

        private double _minimumSystemOpeningSize;
        public double MinimumSystemOpeningSize
        {
            get { return _minimumSystemOpeningSize; }
            set { SetProperty(ref _minimumSystemOpeningSize, value); }
        }
    }
}
