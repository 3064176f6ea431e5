/*
 * View model for a single L-join rule tab, bound to one RotatableConnectionBase and one
 * WallJoinType. The constructor fixes the group name, stud type and join type, and marks an LI
 * join as internal, which switches the caption and sets the tag. CreateRuleParameters builds the
 * rows in a fixed order through base helpers: Init, the end-type picker, frame end offset,
 * blocking, and link to wall. The instance overload limits matched beams to the end segment's
 * profile curve, and the wall-type overload adds a mapping row. Later edits feed
 * PropertyChangedMy, and UpdateFromRuleParameters writes the values back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using Prism.Events;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// For one L join and for on one <see cref="Config.ConfigurationType"/>
    /// </summary>
    public class LJoinInfoVm : RotatableConnectionBaseVM
    {
        /// <summary>
        /// True only for WallJoinType.LI. It selects the inner caption for the end-type picker.
        /// </summary>
        private readonly bool _isInternalLJoin;
        private readonly RotatableConnectionBase _connectionConfig;
        private readonly WallJoinType _lJoinType;

        /// <summary>
        /// Only the LI join type gets a TAG. Every other join type keeps whatever TAG the base
        /// sets.
        /// </summary>
        public LJoinInfoVm(RotatableConnectionBase connectionConfig, WallJoinType lJoinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) : base(typesFilter, extendEndsEnabled, eventAggregator, null)
        {
            GroupName = "L Connections";

            StudsType = StudType.WallEndLEnd;
            _connectionConfig = connectionConfig;
            _lJoinType = lJoinType;
            _isInternalLJoin = lJoinType == WallJoinType.LI;
            if (lJoinType == WallJoinType.LI) TAG = "LInternal";
        }

        /// <summary>
        /// Init runs first, with the current structural material type, so the picker built next can
        /// filter its values against the configuration type. The selected end type comes from the
        /// default wall frame's LJoinType, not from _connectionConfig. It also decides which
        /// blocking parameters CreateBlockRuleParameters shows.
        /// </summary>
        public void CreateRuleParameters(DefaultFrameInfo defaultFrameInfo, Document doc2, BeamTypesCahce beamCache2, Config.ConfigurationType ct2, bool isInstanceConfiguration = false)
        {
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            var frameEndType = defaultFrameInfo.DefaultWallFrame.LJoinType;
            Init(doc2, beamCache2, ct2, _connectionConfig, mt, _lJoinType, isInstanceConfiguration);
            var frameEndTypePropeties = CreateObsoleteFrameEndTypeRule(mt, frameEndType);

            CreateFrameEndOffsetRuleParameters();

            var joinInfo = TJoinConfigurationBase.IsBlockingAndDistance(frameEndType);
            CreateBlockRuleParameters(joinInfo, true);

            CreateLinkToWallRuleParameters(defaultFrameInfo, false, false);

            // Reassigns the picker value only after every row exists. If the setter raises a
            // change notification, PropertyChangedMy then sets blocking visibility for the current
            // end type.
            frameEndTypePropeties.ValueString = frameEndTypePropeties.ValueString;
        }

        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc2, TotalFrame frame, BeamTypesCahce beamCache2, Config.ConfigurationType ct2)
        {
            // When the segment has no profile curve, a null predicate is passed.
            SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());
            CreateRuleParameters(frame.DefaultFrameInfo, doc2, beamCache2, ct2, true);
        }

        public void CreateRuleParameters(ConnectionConfigAndSelectedWallTypes lConnection, ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm,  DefaultFrameInfo dfi, Document doc2, BeamTypesCahce beamCache2, Config.ConfigurationType ct2)
        {
            CreateRuleParameters(dfi, doc2, beamCache2, ct2);
            // Only a non-default configuration gets the wall-type mapping row. It is inserted at
            // index 0, so it is the first row on the tab, and the tab color is refreshed to match.
            // A default configuration gets no mapping row, and its tab color is left untouched.
            if (!lConnection.IsDefault)
            {
                RuleParameters.Insert(0, new RuleParameterExtended
                {
                    Name = "TConnectionWallTypeMapping",
                    ValueObject = wallTypesVm
                });

                UpdateTabColor();
            }
        }

        public void UpdateTabColor()
        {
            try
            {
                // The tab turns orange only when the mapping row exists and at least one wall type
                // is selected. Otherwise it is white, and that includes default configurations,
                // which have no mapping row. Any exception is swallowed and leaves the previous
                // color.
                if (RuleParameters.FindParameter("TConnectionWallTypeMapping")?.ValueObject is ConnectionConfigAndSelectedHostObjectTypeVm wallTypeMappings)
                {
                    if (wallTypeMappings.SelectedTypes.Items.Any(x => x.IsSelected))
                    {
                        CustomTabHeaderColor = CustomTabControlHeaderColor.Orange;
                        return;
                    }
                }
                CustomTabHeaderColor = CustomTabControlHeaderColor.White;
            }
            catch { }
        }

        #region Create RPs

        /// <summary>
        /// Will be replaced. Is kept due to backwards compatibility. The FrameEndType is used to generate a join string for SyncWall, based on host objects   
        /// </summary>
        /// <param name="mt"></param>
        /// <param name="frameEndType"></param>
        /// <returns></returns>
        private RuleParameterExtended CreateObsoleteFrameEndTypeRule(StructuralMaterialType mt, FrameEndType frameEndType)
        {
            // The caption is indented by four spaces. The outer caption is the default, and it is
            // replaced for LI.
            var result = new RuleParameterExtended { Name = "ruleLeftWallEndType", Caption = "    " + Localization.GetString("globalCaptionLConnectionOuter") };

            // The picker is hidden whenever migration of frame ends to custom joins is enabled.
            result.IsVisible = !MigrateFrameEndsAndTToCustomJoins.EnableMigrate;

            if (_isInternalLJoin) result.Caption = "    " + Localization.GetString("globalCaptionLConnectionInner");

            // Only the end types allowed for this join type, configuration type and material are
            // offered. Each option stores the enum name as key, the enum description, and a tag
            // generated for the join type.
            foreach (var frameEndTypeValue in FrameEndTypeUtils.GetSortedLJoinEnumValues())
            {
                if (FrameEndTypeUtils.IsConfigurationAllowed(frameEndTypeValue, _lJoinType, ct, mt))
                    result.AddKeyValue(Enum.GetName(typeof(FrameEndType), frameEndTypeValue), frameEndTypeValue.GetDescription(), frameEndTypeValue.GenereateFrameEndTag(_lJoinType));
            }
            // The selection is set to the enum name whether or not that value was added as an
            // option above.
            result.ValueString = Enum.GetName(typeof(FrameEndType), frameEndType);

            result.SetDataType(typeof(string));
            _ruleParameters.Add(result);

            return result;
        }

        #endregion

        #region Work with RPs

        /// <summary>
        /// Senders that are not RuleParameterExtended are ignored. Failures in the base handler are
        /// swallowed so the end-type handling below still runs. If the value string does not parse
        /// as a FrameEndType, the outer catch leaves blocking visibility unchanged.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended prop)
            {
                try
                {
                    try
                    {
                        base.PropertyChangedMy(sender, e);
                    }
                    catch
                    {
                    }

                    switch (prop.Name)
                    {
                        case "ruleLeftWallEndType":
                            {

                                var joinInfo = TJoinConfigurationBase.IsBlockingAndDistance((FrameEndType)Enum.Parse(typeof(FrameEndType), prop.GetValueString()));
                                SetBlockingRuleParametersVisibility(joinInfo);

                                break;
                            }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// This methods reads the values from the rule parameters and updates the underlying properties
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            // Writes back link-to-wall, then frame end offset, then blocking values.
            // CreateObsoleteFrameEndTypeRule's picker is not read back here.
            UpdateLinkToWallRuleParameters();
            UpdateFrameEndOffsetRuleParameters();
            UpdateBlockRuleParameters();
        }

        #endregion
    }
}
