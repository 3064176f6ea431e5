/*
 * Holds the state of a framing defaults form as a partial class: the Revit document, the frame and
 * framing mode, and view models and managers for joins, noggings, details, openings, bracing,
 * ridges and plates. Most properties are plain wrappers over backing fields, with no validation or
 * change notification, so a null can be assigned. The private constructor records only the frame
 * host type and the types filter. A GDI import for releasing native handles is declared alongside.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Repository.Repositories;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        #region Prop
        /// <summary>
        /// Readonly, so after the constructor assigns it the host type cannot change for the life
        /// of the instance.
        /// </summary>
        private readonly FrameHostType _frameType;

        /// <summary>
        /// Not null at construction, because its backing field is created with the wall-frame and
        /// wood defaults; a setter call replaces that instance outright.
        /// </summary>
        public TreeNodesInfoVM TreeInfo
        {
            get { return treeInfo; }
            set { treeInfo = value; }
        }
        
        public ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs
        {
            get { return _treeTabs; }
            set { _treeTabs = value; }
        }


        private DefaultFrameInfo _defaultsFrameInfo;

        
        /// <summary>
        /// Created per form instance, so events published through it reach only handlers subscribed
        /// to this instance's aggregator and not those of any other form.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = new EventAggregator();
        private ObservableCollectionEx<NameIRuleParameterProviderExtended> _treeTabs;
        /// <summary>
        /// Exposes the backing field directly; nothing runs when the controller is swapped.
        /// </summary>
        public IMultiConfigController FormMultiConfigController
        {
            get { return _formMultiConfigController; }

            set { _formMultiConfigController = value; }
        }

        private readonly OpeningVmsManager _openingVmsManager;
        private readonly JoindeOpeningVmsManager _joinedOpeningVmsManager;
        private CommonFramingSettingsVM commonSettingsVM;
        public InstanceToolSettingsVM instanceToolSettingsVM;
        public TypeToolSettingsVM typeToolSettingsVM;

        public CommonFramingSettingsVM CommonSettingsVm
        {
            get { return commonSettingsVM; }
            set { commonSettingsVM = value; }
        }

        private readonly FrameConfigurationsFilterVm _configurationsFilter;
        public FilterTypesVm _filterTypesVm ;
        private readonly TJoinInfoVm _tJoinInfoVM;
        /// <summary>
        /// Keyed by an integer and empty at first; being readonly fixes the dictionary reference
        /// but still lets entries be added, replaced or removed.
        /// </summary>
        private readonly Dictionary<int, TJoinInfoVm> _tJoinInfoVms = new Dictionary<int, TJoinInfoVm>();
        private readonly FJoinsVmManager FreeJoinsManager;
        /// <summary>
        /// Declared public readonly, so callers can use the manager but can only replace it from
        /// within a constructor, unlike the T-join and free T-join managers below, which are plain
        /// public fields.
        /// </summary>
        public readonly VJoinsVmManager VJoinsManager;
        public readonly LJoinsVmManager LJoinsManager;
        public TJoinsVmManager TJoinsManager;
        public FTJoinsVmManagerWithWallTypes FreeTJoinsManager;

        /// <summary>
        /// The standard, vertical and free-vertical noggings share one manager type and differ only
        /// by the instance each field holds.
        /// </summary>
        public NoggingInfoVmsManager StandartNoggingsManager;
        public NoggingInfoVmsManager VerticalNoggingsManager;
        public NoggingInfoVmsManager VerticalFreeNoggingsManager;
        private readonly NoggingInfoVmsManager CutOpeningNoggingsManager;
        public DetailOnStudVmManager DetailsOnStudManager;
        public DetailsOnPlateVmManager DetailsOnPlateManager;
        /// <summary>
        /// Holes use the same manager type as plate details, so both go through the same API.
        /// </summary>
        public DetailsOnPlateVmManager HolesOnPlateManager;

        
        public AdditionalDetailVmManager AdditionalDetailsManager;

        public NoggingBlockVm HorAdditionalElementInfoVm
        {
            get { return _horAdditionalElementInfoVM; }
            set { _horAdditionalElementInfoVM = value; }
        }

        public VerAdditionalElementVM VerAdditionalElementInfoVm
        {
            get { return _verAdditionalElementInfoVM; }
            set { _verAdditionalElementInfoVM = value; }
        }

        private readonly RidgeVmsManager _ridgeVmsManager;
        private readonly PlateVmsManager _plateVmsManager;

        /// <summary>
        /// Plain wrapper over the frame field, with no check or notification when the frame is
        /// replaced.
        /// </summary>
        public TotalFrame Frame
        {
            get { return _frame; }
            set { _frame = value; }
        }

        private TotalFrame _frame;
        private readonly Document _doc;
        private FramingMode _mode;
        private readonly FrameOpening _fOpening;
        private readonly DefaultOpeningFrameInfo _fOpeningSettings;
        private readonly TJoinInfo _tJoinInfo;
        private AdditionalElementCreateData _additionlElementInfo;
        private AdditionalVerticalInfo _additionlVertElementInfo;
        private readonly EndFrameSegment _endSegment;
        private readonly List<EndOrTSegment> _endOrTSegments;
        private NoggingBlockVm _horAdditionalElementInfoVM;
        private VerAdditionalElementVM _verAdditionalElementInfoVM;
        private IMultiConfigController _formMultiConfigController;
        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager  CC;
        public AdditionalElementCreateData AdditionlElementInfo
        {
            get { return _additionlElementInfo; }
            set { _additionlElementInfo = value; }
        }
        public AdditionalVerticalInfo AdditionlVertElementInfo
        {
            get { return _additionlVertElementInfo; }
            set { _additionlVertElementInfo = value; }
        }
        /// <summary>
        /// Starts as an empty delegate, so invoking it before anyone assigns a handler does nothing
        /// rather than throwing a null reference. As a public field it can be replaced or combined
        /// from outside.
        /// </summary>
        public Action RefreshStandardNoggingManagers = () =>
                                                   {

                                                   };

        /// <summary>
        /// Same empty default as the standard refresh, so calling it is always safe even when no
        /// handler has been set.
        /// </summary>
        public Action RefreshVerticalNoggingManagers = () =>
                                                   {

                                                   };
        private readonly BracingInfoVM _bracingInfoVM;
        private readonly BracingInfoVM _bracingCornerInfoVM;
        private readonly BraceGroupSettingsVM _bracingGroupInfoVM;
        /// <summary>
        /// Built with the wall-frame host type and wood material when the object is created, before
        /// the constructor body runs, regardless of the host type passed in.
        /// </summary>
        private TreeNodesInfoVM treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, StructuralMaterialType.Wood);

        private readonly MainWindow _formWindow;
        /// <summary>
        /// A callback taking a configuration type and a material type, so one call can ask for the
        /// controls to be rebuilt for that pair.
        /// </summary>
        private readonly Action<ConfigurationType, StructuralMaterialType> _refreshControls;

        private readonly FrameInfoOpeningConfig _openingConfig;
        private readonly JoinedTrimmerVM _joinedTrimmerVM;
        private readonly JoinedBottomTrimmerVM _joinedBottomTrimmerVm;
        private readonly JoinedBottomTrimmerCustomVm _joinedBottomTrimmerCustomVm;
        private readonly JoinedOpeningConfig _joinedOpeningConfig;
        private readonly BothEndModifyVmManager _bothFrameEndsModifyVm;


        #endregion
        private readonly TypesFilter _typesFilter;
        public CommonOpeningConfigurationVM _commonOpeningConfigTab;
        /// <summary>
        /// False by default; a bool flag like this is usually set while values are being changed so
        /// that change handlers can tell those updates apart from user edits.
        /// </summary>
        private bool _valueChanging;


        /// <summary>
        /// Private, so only code inside this class can create an instance. It stores just the host
        /// type and the filter, and every other field keeps its initializer value or its default of
        /// null, false or zero.
        /// </summary>
        private DefaultFrameInfoWPF(FrameHostType ft, TypesFilter typesFilter)
        {
            _typesFilter = typesFilter;
            _frameType = ft;
        }
        /// <summary>
        /// Win32 GDI call that frees a GDI object handle, such as a bitmap, pen or brush, and its
        /// system resources; it returns false if the handle is not valid or is still selected into
        /// a device context.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
