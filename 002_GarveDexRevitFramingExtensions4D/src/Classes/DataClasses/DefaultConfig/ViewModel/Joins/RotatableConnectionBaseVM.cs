using System;
using System.ComponentModel;
using Ac.Mui;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The tab of one join configuration (<see cref="RotatableConnectionBase"/>): its end type, how far the frame
    /// stops short of the host's end, and the custom connection (block) that builds the end when its end type is a
    /// custom join. A change of an end type row shows or hides the block's row; the Update methods write the rows back.
    /// </summary>
    public class RotatableConnectionBaseVM : CustomJoinVmBase
    {
        private const string FrameEndOffsetRuleParameterName = "FrameHostEndOffset";

        protected ConfigurationType ct;
        protected RotatableConnectionBase dxu;
        private CustomTabControlHeaderColor _customTabHeaderColor;
        private TJoinConfigurationBase _blockInfo;

        public RotatableConnectionBaseVM(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator,
            WeakFunc<string, bool> elementBelongsPredicate = null)
            : base(null, extendEndsEnabled, default, false, typesFilter, null, false, eventAggregator, elementBelongsPredicate,
                FrameOpeningType.StandardOpening, WallJoinType.F, false)
        {
        }

        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get => _customTabHeaderColor;
            set => SetProperty(ref _customTabHeaderColor, value);
        }

        /// <summary>The configuration entry (by host types) the tab shows.</summary>
        public ConnectionConfigAndSelectedWallTypes ConnectionTab { get; private set; }

        /// <summary>Starts the tab's rows anew for the configuration.</summary>
        protected void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase connectionConfig,
            StructuralMaterialType mt, WallJoinType joinType, bool isInstanceConfiguration = false)
        {
            dvo = doc;
            this.ct = ct;
            dxu = connectionConfig;
            _connectionType = joinType;
            IsInstanceConfiguration = isInstanceConfiguration;
            _blockInfo = null;
            CustomConnection = connectionConfig.CustomConnection;
            RuleParameters = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<RuleParameterExtended>();
            _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
        }

        public void SetConnectionTab(ConnectionConfigAndSelectedWallTypes connectionTab)
        {
            ConnectionTab = connectionTab;
        }

        protected void CreateFrameEndOffsetRuleParameters()
        {
            _ruleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(FrameEndOffsetRuleParameterName,
                Localization.GetString("globalCaptionFrameHostEndOffset"), dxu.FrameHostEndOffset, dvo));
        }

        protected void UpdateFrameEndOffsetRuleParameters()
        {
            dxu.FrameHostEndOffset = _ruleParameters.UpdateDoubleLength(FrameEndOffsetRuleParameterName, dvo, dxu.FrameHostEndOffset);
        }

        /// <summary>The row of the connection (block) that the end is linked to, shown while the end type is a custom join.</summary>
        protected void CreateLinkToWallRuleParameters(DefaultFrameInfo defaultFrameInfo, bool isVJoin = false, bool isReadOnly = false, bool isInstance = false)
        {
            CreateCustomJoinRuleParameters(null, ct, default, isReadOnly);
            SetBlockingRuleParametersVisibility(_blockInfo ?? TJoinConfigurationBase.IsBlockingAndDistance(dxu.ConnectionJoinType));
        }

        protected void UpdateLinkToWallRuleParameters()
        {
            UpdateCustomJoinParameters();
            dxu.CustomConnection = CustomConnection;
        }

        protected void CreateBlockRuleParameters(TJoinConfigurationBase joinInfo, bool isLJoin = false)
        {
            SetBlockingRuleParametersVisibility(joinInfo);
        }

        /// <summary>Shows the block's row where the join info asks for a block; the row made later follows it too.</summary>
        protected void SetBlockingRuleParametersVisibility(TJoinConfigurationBase joinInfo)
        {
            _blockInfo = joinInfo;
            var block = _ruleParameters.FindParameter(CustomJoinRuleParameterName);
            if (block != null)
                block.IsVisible = joinInfo.IsBlocking;
        }

        /// <summary>Writes the end type the L join's row holds to the configuration.</summary>
        protected void UpdateBlockRuleParameters()
        {
            dxu.ConnectionJoinType = _ruleParameters.UpdateEnum("ruleLeftWallEndType", dxu.ConnectionJoinType);
        }

        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && (rp.Name == "FreeEndType" || rp.Name == "ruleVJoinType")
                && Enum.TryParse(rp.GetValueString()?.Replace("F", "_"), out FrameEndType endType))
            {
                SetBlockingRuleParametersVisibility(TJoinConfigurationBase.IsBlockingAndDistance(endType));
            }
        }
    }
}
