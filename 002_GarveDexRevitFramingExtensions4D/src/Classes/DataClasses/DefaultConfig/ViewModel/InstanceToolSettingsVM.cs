/*
 * Builds an editable tree of rule parameters from a ToolSettings model and writes the edited
 * values back into it. CreateRuleParameters reads each setting from Base into a
 * RuleParameterExtended. It places each entry both in a display group list and in the flat
 * _allParameters list, and nests the groups under one root entry in RuleParameters.
 * PropertyChangedMy reacts to edits by toggling read-only states, keeping paired options exclusive
 * and forwarding the change. UpdateFromRuleParameters later finds each entry by name in
 * _allParameters and copies its value back to Base, so it must run after CreateRuleParameters,
 * with names matching those given at creation.
 */
using System;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.Bounding;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.EventsHandlers;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// View model for one tool's instance-level settings. Base is read when the entries are built
    /// and written when they are saved, and the three group view models created in
    /// CreateRuleParameters receive this same Base instance, so their own saves land in the same
    /// model.
    /// </summary>
    public class InstanceToolSettingsVM : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Configuration type fixed at construction; it is checked for siding both when the
        /// formulas switch gets its initial visibility and again in ShowHideSettings.
        /// </summary>
        readonly ConfigurationType _ct;
        /// <summary>
        /// Holds the group entries that the root entry shows; SetVisibility searches it when a name
        /// is not found in _allParameters.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _instanceRuleParameters;
        /// <summary>
        /// Flat lookup list holding every leaf entry and, once construction ends, the root and
        /// group entries too; all name-based reads and all read-only and visibility changes in this
        /// class search this list.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _allParameters;

        /// <summary>
        /// Settings model being edited; inside this class it is assigned only by the constructor,
        /// and every group view model and update step works on whatever instance it holds.
        /// </summary>
        public ToolSettings Base { get; set; }

        /// <summary>
        /// Root of the tree handed to the view; after a full build it holds exactly one entry,
        /// whose value is _instanceRuleParameters. If the build throws before that entry is added
        /// it stays empty.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }

        /// <summary>
        /// Excluded from XML serialization and visible by default.
        /// </summary>
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Group view models created in CreateRuleParameters; each wraps Base and pushes its own
        /// edits back through UpdateModel when UpdateFromRuleParameters runs, instead of being read
        /// by name.
        /// </summary>
        StudSpacingRestartGroupSettingsVM _studSpacingRestartGroupSettingsVm;
        OpeningElementsGroupSettingsVM _openingElementsGroupSettingsVm;
        FrameOpeningsGroupSettingsVM _frameOpeningsGroupSettingsVm;

        /// <summary>
        /// Stores the model and configuration type only; no parameter collections exist until
        /// CreateRuleParameters runs with a document.
        /// </summary>
        public InstanceToolSettingsVM(ToolSettings toolSettings, ConfigurationType ct)
        {
            Base = toolSettings;
            _ct = ct;
        }

        /// <summary>
        /// Rebuilds every collection from the current values of Base, so a second call discards the
        /// earlier entries and any unsaved edits in them. The whole build sits in a catch that
        /// swallows failures: an exception part way leaves the collections partly filled. The
        /// visibility toggling and the Z-justification step after the try still run on whatever was
        /// built.
        /// </summary>
        public void CreateRuleParameters(Document doc, StructuralMaterialType mt)
        {
            try
            {
                // Fresh collections replace any from an earlier call; the handler registration
                // below applies only to these new instances.
                RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                _instanceRuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                _allParameters = new ObservableCollectionEx<RuleParameterExtended>();

                // With weak events enabled each registration wraps PropertyChangedMy through
                // MakeWeakSpecial together with a delegate that removes it from that collection's
                // PropertyChanged event; otherwise PropertyChangedMy is registered directly on all
                // three collections.
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    // Each unregister lambda captures its own collection, so the weak wrapper for
                    // RuleParameters detaches only from RuleParameters.
                    RuleParameters.SetPropertyChangedEventHandler(
                        EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                            h => RuleParameters.PropertyChanged -= h));
                    _instanceRuleParameters.SetPropertyChangedEventHandler(
                        EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                            h => _instanceRuleParameters.PropertyChanged -= h));
                    _allParameters.SetPropertyChangedEventHandler(
                        EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                            h => _allParameters.PropertyChanged -= h));
                }
                else
                {
                    // Direct registration: the same PropertyChangedMy method serves all three
                    // collections and tells entries apart only by the sender's Name.
                    RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                    _instanceRuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                    _allParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                }

                // The stud spacing restart group is its own view model over Base and becomes the
                // first group entry; its values are saved by its UpdateModel at the start of
                // UpdateFromRuleParameters, not by the name lookups there.
                _studSpacingRestartGroupSettingsVm = new StudSpacingRestartGroupSettingsVM(Base);
                RuleParameterExtended studsBetweenOpeningsGroup = new RuleParameterExtended
                {
                    ToolTipDescription = "Green",
                    Name = "_typeParametersStudBetweenOpeningsGroup_Rule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsGroupbox",
                        "Studs between Openings"),
                    ValueObject = _studSpacingRestartGroupSettingsVm
                };

                // First group entry in the collection; the others are appended after all leaves of
                // a group are built.
                _instanceRuleParameters.Add(studsBetweenOpeningsGroup);

                // Root entry: its value is the whole list of group entries, and it is the single
                // item later added to RuleParameters.
                var gb = new RuleParameterExtended();
                gb.Name = "instancearameters_Rule";
                gb.Caption = Localization.GetString("globalCaptionParametersDependOnConfigurationName");
                gb.ValueObject = _instanceRuleParameters;

                // Per-group leaf lists; each becomes the ValueObject of one group entry below,
                // while the same leaf objects are also added to _allParameters for name lookup.
                var allignParameters = new ObservableCollectionEx<RuleParameterExtended>();
                var newAlgorithmParameters = new ObservableCollectionEx<RuleParameterExtended>();
                var zJustificationParameters = new ObservableCollectionEx<RuleParameterExtended>();
                var framePlatesParameters = new ObservableCollectionEx<RuleParameterExtended>();
                var noggingLimitParameters = new ObservableCollectionEx<RuleParameterExtended>();

                // Group entry for alignment and the many misc options further down; its caption is
                // empty and its ToolTipDescription string is passed through as given.
                var gbAllignGroup = new RuleParameterExtended();
                gbAllignGroup.ToolTipDescription = "Black";
                gbAllignGroup.Name = "instanceAllignGroup_Rule";
                gbAllignGroup.Caption = string.Empty;
                gbAllignGroup.ValueObject = allignParameters;

                // Frame openings group reuses Base through its own view model and is saved by that
                // view model's UpdateModel in the middle of UpdateFromRuleParameters.
                _frameOpeningsGroupSettingsVm = new FrameOpeningsGroupSettingsVM(Base);
                RuleParameterExtended gbFrameOpenings = new RuleParameterExtended
                {
                    ToolTipDescription = "Green",
                    Name = "instanceMinimalFramableOpeningSizesGroup",
                    Caption = FramingLocalizationUtils.GetString("labelFrameOpeningsMinimalSizesGroupbox",
                        "Minimal Openings Sizes"),
                    ValueObject = _frameOpeningsGroupSettingsVm
                };
                // Shown only for the wood tool at creation; ShowHideSettings later sets it by name
                // for steel tools and siding configurations, overriding this value.
                RuleParameterExtended gbNewAlgorithm = new RuleParameterExtended
                {
                    ToolTipDescription = "Green",
                    Name = "instanceNewAlgorithmFamingGroup",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionNewAlgorithmGroupbox",
                        "New Framing Algorithm"),
                    ValueObject = newAlgorithmParameters,
                    IsVisible = GLOBAL_STATE.IsWoodTool()
                };

                // Holds only the Z-justification choice entry built further down.
                RuleParameterExtended gbZJustification = new RuleParameterExtended
                {
                    ToolTipDescription = "Green",
                    Name = "instanceZJustificationGroup",
                    Caption = string.Empty,
                    ValueObject = zJustificationParameters
                };
                // The opening elements view model also takes the document, and its UpdateModel
                // needs doc again when saving; this group entry is created without a Name.
                _openingElementsGroupSettingsVm = new OpeningElementsGroupSettingsVM(Base, doc);
                RuleParameterExtended gbOpeningElements = new RuleParameterExtended
                {
                    Caption = Localization.GetString("globalCaptionOpeningsElementsSizeLimits"),
                    ValueObject = _openingElementsGroupSettingsVm
                };

                // Group for plates, numbering, nogging and stud cut lengths, timber lengths and
                // siding limits, all filled further down.
                RuleParameterExtended gbFramePlates = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "instanceAllignGroupThird_Rule",
                    Caption = string.Empty,
                    ValueObject = framePlatesParameters
                };
                // Group for the two nogging-to-plate limit entries, which map to
                // Base.NoggingToPlateLimits rather than to Base itself.
                RuleParameterExtended gbNoggins = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "instanceNoggingLimitGroup",
                    Caption = string.Empty,
                    ValueObject = noggingLimitParameters
                };

                // A plain entry is built by setting Name, Caption and ValueString, then its data
                // type. The value travels as the string from Convert.ToString, for example True or
                // False, and GetValueBoolean turns it back during the update.
                var rpStudSpacing = new RuleParameterExtended();
                rpStudSpacing.Name = "AutoRecalculateFirstLastStudSpacingRule";
                rpStudSpacing.Caption =
                    FramingLocalizationUtils.GetString("globalCaptionAutoRecalculateFirstLastStudSpacing",
                        "Recalculate First and Last Stud Spacing");
                // The !.Value throws if the nullable setting is null; the surrounding catch
                // swallows that and leaves every later entry unbuilt.
                rpStudSpacing.ValueString = Convert.ToString(Base.RecalculateFirstLastStudSpacing!.Value);
                rpStudSpacing.SetDataType(typeof(bool));
                // Every leaf goes into _allParameters for lookup and into one group list for
                // display, keeping the flat list in step with what is shown.
                _allParameters.Add(rpStudSpacing);
                allignParameters.Add(rpStudSpacing);

                // CreateBooleanParameter bundles name, caption and value into one call in place of
                // the four manual steps above.
                var rpAllignWithMainFrame = RuleParameterExtended.CreateBooleanParameter("allignWithMainFrameRule",
                    Localization.GetString("globalCaptionAllignWithMainFrame"), Base.AllignWithMainFrame);
                _allParameters.Add(rpAllignWithMainFrame);
                allignParameters.Add(rpAllignWithMainFrame);

                // The trailing argument is the same expression PropertyChangedMy passes to
                // SetReadOnlyForParameter for this entry when allignWithMainFrameRule changes, so
                // the initial state matches what an edit of that option would produce.
                var rpAllignWithMainFramePhysicalElements =
                    RuleParameterExtended.CreateBooleanParameter("AlignWithMainFramePhysicalElements",
                        Localization.GetString("globalCaptionAlignWithMainFramePhysicalElements"),
                        Base.AlignWithMainFramePhysicalElements, true, null, !Base.AllignWithMainFrame);
                _allParameters.Add(rpAllignWithMainFramePhysicalElements);
                allignParameters.Add(rpAllignWithMainFramePhysicalElements);

                // Both physical-element sub-options depend on AlignWithMainFramePhysicalElements
                // in the same way: their trailing argument equals the value PropertyChangedMy
                // passes to SetReadOnlyForParameter for them, true when that option is off.
                var rpAlignWithMainFramePhysicalElementsCopyParameters =
                    RuleParameterExtended.CreateBooleanParameter(
                        "AlignWithMainFramePhysicalElementsCopyParameters",
                        Localization.GetString("globalCaptionAlignWithMainFramePhysicalElementsCopyParameters"),
                        Base.AlignWithMainFramePhysicalElementsCopyParameters, true, null,
                        !Base.AlignWithMainFramePhysicalElements);
                _allParameters.Add(rpAlignWithMainFramePhysicalElementsCopyParameters);
                allignParameters.Add(rpAlignWithMainFramePhysicalElementsCopyParameters);

                var rpAlignWithMainFramePhysicalElementsSkipStartStuds =
                    RuleParameterExtended.CreateBooleanParameter(
                        "AlignWithMainFramePhysicalElementsSkipStartStuds",
                        Localization.GetString("globalCaptionAlignWithMainFramePhysicalElementsSkipStartStuds"),
                        Base.AlignWithMainFramePhysicalElementsSkipStartStuds, true, null,
                        !Base.AlignWithMainFramePhysicalElements);
                _allParameters.Add(rpAlignWithMainFramePhysicalElementsSkipStartStuds);
                allignParameters.Add(rpAlignWithMainFramePhysicalElementsSkipStartStuds);

                // Wall state read once and passed to the next four entries.
                var isIntWall = GLOBAL_STATE.IsWall();

                // Length entries take the document with the stored value; this one and the next
                // also receive isIntWall and the cripple alignment flag, and both are among the
                // entries whose read-only state PropertyChangedMy changes when
                // AutoAllignCripplesWithStudsRule is edited.
                var minimumStudCrippleDistanceFromOpeningEdge = RuleParameterExtended.CreateDoubleLengthParameter(
                    "MinimumStudCrippleDistanceFromOpeningEdge",
                    FramingLocalizationUtils.GetString("globalCaptionMinimumStudCrippleDistanceFromOpeningEdge", ""),
                    Base.MinimumStudCrippleDistanceFromOpeningEdge, doc, isIntWall,
                    Base.AutoAllignCripplesWithStuds!.Value);
                minimumStudCrippleDistanceFromOpeningEdge.ToolTipDescription = "DefaultDataTemplateHalfLength";
                _allParameters.Add(minimumStudCrippleDistanceFromOpeningEdge);
                allignParameters.Add(minimumStudCrippleDistanceFromOpeningEdge);

                var minimumDistanceOnInternalCornerSideFromMostExternalPart =
                    RuleParameterExtended.CreateDoubleLengthParameter(
                        "MinimumDistanceOnInternalCornerSideFromMostExternalPart",
                        FramingLocalizationUtils.GetString(
                            "globalCaptionMinimumDistanceOnInternalCornerSideFromMostExternalPart", ""),
                        Base.MinimumDistanceOnInternalCornerSideFromMostExternalPart, doc, isIntWall,
                        Base.AutoAllignCripplesWithStuds!.Value);
                minimumDistanceOnInternalCornerSideFromMostExternalPart.ToolTipDescription =
                    "DefaultDataTemplateHalfLength";
                _allParameters.Add(minimumDistanceOnInternalCornerSideFromMostExternalPart);
                allignParameters.Add(minimumDistanceOnInternalCornerSideFromMostExternalPart);

                // The trailing argument equals the value PropertyChangedMy passes to
                // SetReadOnlyForParameter for this entry on cripple alignment edits: true when
                // AutoAllignCripplesWithStuds is false.
                var createNewStudForMostExternalPartOnExternalCorner = RuleParameterExtended.CreateBooleanParameter(
                    "CreateNewStudForMostExternalPartOnExternalCorner",
                    FramingLocalizationUtils.GetString("globalCaptionCreateNewStudForMostExternalPartOnExternalCorner",
                        ""),
                    Base.CreateNewStudForMostExternalPartOnExternalCorner, isIntWall, null,
                    !Base.AutoAllignCripplesWithStuds!.Value);
                _allParameters.Add(createNewStudForMostExternalPartOnExternalCorner);
                allignParameters.Add(createNewStudForMostExternalPartOnExternalCorner);

                // Same pattern as the previous entry: the wall state as fourth argument and the
                // negated cripple alignment flag last.
                var createNewStudIfMovedByDistanceFromOpeningEdge = RuleParameterExtended.CreateBooleanParameter(
                    "CreateNewStudIfMovedByDistanceFromOpeningEdge",
                    FramingLocalizationUtils.GetString("globalCaptionCreateNewStudIfMovedByDistanceFromOpeningEdge",
                        ""),
                    Base.CreateNewStudIfMovedByDistanceFromOpeningEdge, isIntWall, null,
                    !Base.AutoAllignCripplesWithStuds!.Value);
                _allParameters.Add(createNewStudIfMovedByDistanceFromOpeningEdge);
                allignParameters.Add(createNewStudIfMovedByDistanceFromOpeningEdge);

                // Master switch for the cripple alignment options; it is exclusive with the
                // nearest-stud entry built next, and PropertyChangedMy keeps that by clearing the
                // other one when either becomes true.
                var autoAllignCripplesWithStuds = new RuleParameterExtended();
                autoAllignCripplesWithStuds.Name = "AutoAllignCripplesWithStudsRule";
                autoAllignCripplesWithStuds.Caption =
                    FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithStuds", "");
                // The same nullable flag read with !.Value three times above; if it is null, the
                // build already stopped at the first of them.
                autoAllignCripplesWithStuds.ValueString = Convert.ToString(Base.AutoAllignCripplesWithStuds!.Value);
                autoAllignCripplesWithStuds.SetDataType(typeof(bool));
                _allParameters.Add(autoAllignCripplesWithStuds);
                allignParameters.Add(autoAllignCripplesWithStuds);

                // Its Name, AutoAllignCripplesWithNearestStudsRule, is the key PropertyChangedMy
                // and UpdateFromRuleParameters use; the variable name differs from it.
                RuleParameterExtended autoAllignCriplesWithNearestLeftStud = new RuleParameterExtended
                {
                    Name = "AutoAllignCripplesWithNearestStudsRule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithNearestStud", ""),
                    ValueString = Convert.ToString(Base.AutoAllignCriplesWithNearestLeftStud)
                };
                autoAllignCriplesWithNearestLeftStud.SetDataType(typeof(bool));
                _allParameters.Add(autoAllignCriplesWithNearestLeftStud);
                allignParameters.Add(autoAllignCriplesWithNearestLeftStud);

                // Plain boolean entry built by object initializer and then typed as bool, like the
                // one above.
                RuleParameterExtended allowFirstLastSpacingBiggerThenStudSpacing = new RuleParameterExtended
                {
                    Name = "AllowFirstLastSpacingBiggerThenStudSpacing",
                    Caption = FramingLocalizationUtils.GetString(
                        "globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing", ""),
                    ValueString = Convert.ToString(Base.AllowFirstLastSpacingBiggerThenStudSpacing)
                };
                allowFirstLastSpacingBiggerThenStudSpacing.SetDataType(typeof(bool));
                _allParameters.Add(allowFirstLastSpacingBiggerThenStudSpacing);
                allignParameters.Add(allowFirstLastSpacingBiggerThenStudSpacing);

                // Choice entry: keys are enum member names shown with each member's description,
                // and the value is the current member's name; UpdateFromRuleParameters parses that
                // name back with Enum.Parse.
                var rpElIntrsctSolidResType = new RuleParameterExtended();
                rpElIntrsctSolidResType.Name = "elIntersectsBboxResolveType";
                rpElIntrsctSolidResType.Caption =
                    FramingLocalizationUtils.GetString("globalMessageElIntersectsBoxResolveType", "");

                foreach (ElementIntersectsBoundingBoxResolveType item in
                         Enum.GetValues(typeof (ElementIntersectsBoundingBoxResolveType)))
                {
                    // Only members accepted by IsSupportedEnumForDeleteStud become choices, yet
                    // the current value's name is assigned below whether or not it is among them.
                    if (ElementIntersectsBoundingBoxResolveTypeUtils.IsSupportedEnumForDeleteStud(item))
                    {
                        rpElIntrsctSolidResType.AddKeyValue(
                            Enum.GetName(typeof (ElementIntersectsBoundingBoxResolveType), item),
                            item.GetDescription(), string.Empty);
                    }
                }

                rpElIntrsctSolidResType.ValueString = Enum.GetName(typeof (ElementIntersectsBoundingBoxResolveType),
                    Base.ElementIntersectsBboxResolveType);
                rpElIntrsctSolidResType.SetDataType(typeof (string));
                _allParameters.Add(rpElIntrsctSolidResType);
                allignParameters.Add(rpElIntrsctSolidResType);

                // Hidden at creation but kept in both lists, so its value is still read back by
                // UpdateFromRuleParameters under makeVJoinPanelsLengthenLShortherFreeRule.
                RuleParameterExtended rpMakeVJoinPanelsLengthenLShortherFree = new RuleParameterExtended
                {
                    IsVisible = false,
                    Name = "makeVJoinPanelsLengthenLShortherFreeRule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionMakeVJoinPanelsLengthenLShortherFree",
                        ""),
                    ValueString = Convert.ToString(Base.VJoinPanelsLengthenLShorthenF)
                };
                rpMakeVJoinPanelsLengthenLShortherFree.SetDataType(typeof(bool));
                _allParameters.Add(rpMakeVJoinPanelsLengthenLShortherFree);
                allignParameters.Add(rpMakeVJoinPanelsLengthenLShortherFree);

                // Also hidden from the start and still written back at update time under
                // joinsAreToOwnLocationPoint.
                var rpJoinsAreToOwnLocationPoint = new RuleParameterExtended();
                rpJoinsAreToOwnLocationPoint.IsVisible = false;
                rpJoinsAreToOwnLocationPoint.Name = "joinsAreToOwnLocationPoint";
                rpJoinsAreToOwnLocationPoint.Caption = Localization.GetString("globalJoinsAreToOwnLocationPoint");
                rpJoinsAreToOwnLocationPoint.ValueString = Convert.ToString(Base.JoinsAreToOwnLocationPoint);
                rpJoinsAreToOwnLocationPoint.SetDataType(typeof(bool));
                _allParameters.Add(rpJoinsAreToOwnLocationPoint);
                allignParameters.Add(rpJoinsAreToOwnLocationPoint);

                // Group entries are appended in this order after the studs-between-openings group:
                // align, frame openings, new algorithm, Z-justification, opening elements, frame
                // plates and noggings; the cut, other, misc and sloped plate groups follow later.
                _instanceRuleParameters.Add(gbAllignGroup);
                _instanceRuleParameters.Add(gbFrameOpenings);
                _instanceRuleParameters.Add(gbNewAlgorithm);
                _instanceRuleParameters.Add(gbZJustification);
                _instanceRuleParameters.Add(gbOpeningElements);
                _instanceRuleParameters.Add(gbFramePlates);
                _instanceRuleParameters.Add(gbNoggins);

                //Misc
                RuleParameterExtended rpConnectLongNoggingToInternalOpeningElement = new RuleParameterExtended
                {
                    Name = "ruleConnectLongNoggingToInternalOpeningElement",
                    Caption = Localization.GetString("globalCaptionConnectLongNoggingToInternalOpeningElement"),
                    ValueString = Convert.ToString(Base.ConnectLongNoggingToInternalOpeningElement)
                };
                rpConnectLongNoggingToInternalOpeningElement.SetDataType(typeof(bool));
                // Although these come under a Misc heading, they join the align group list, so
                // they appear alongside the alignment options.
                _allParameters.Add(rpConnectLongNoggingToInternalOpeningElement);
                allignParameters.Add(rpConnectLongNoggingToInternalOpeningElement);

                RuleParameterExtended rpConnectHeadersToInternalKings = new RuleParameterExtended
                {
                    Name = "ruleConnectHeadersToInternalKingStuds",
                    Caption = Localization.GetString("globalCaptionConnectHeadersToInternalKings"),
                    ValueString = Convert.ToString(Base.ConnectHeadersToInternalKingStuds)
                };
                // Header-to-king connection, with the top-support variant built the same way next.
                rpConnectHeadersToInternalKings.SetDataType(typeof(bool));
                _allParameters.Add(rpConnectHeadersToInternalKings);
                allignParameters.Add(rpConnectHeadersToInternalKings);

                RuleParameterExtended rpConnectTopSupportHeadersToInternalKings = new RuleParameterExtended
                {
                    Name = "ruleConnectTopSupportHeadersToInternalKingStuds",
                    Caption = Localization.GetString("globalCaptionConnectTopSupportHeadersToInternalKings"),
                    ValueString = Convert.ToString(Base.ConnectTopSupportHeadersToInternalKingStuds)
                };
                rpConnectTopSupportHeadersToInternalKings.SetDataType(typeof(bool));
                _allParameters.Add(rpConnectTopSupportHeadersToInternalKings);
                allignParameters.Add(rpConnectTopSupportHeadersToInternalKings);

                var rpSeparateJoinedOpenings = RuleParameterExtended.CreateBooleanParameter(
                    "SeparateJoinedOpeningsFmModules",
                    FramingLocalizationUtils.GetString("labelSeparateJoinedOpeningPreassemblies",
                        "Separate Joined Openings with precast module"), Base.SeparateJoinedOpeningsFmModules);
                // From here on the entries use CreateBooleanParameter with only a name, a caption
                // and the stored value.
                _allParameters.Add(rpSeparateJoinedOpenings);
                allignParameters.Add(rpSeparateJoinedOpenings);

                // The three selection-by-combined-joined-opening-width switches for top support,
                // king and trimmer, and header are independent booleans; nothing here links them.
                var rpdSelectTopSupport = RuleParameterExtended.CreateBooleanParameter(
                    "SelectTopSupportConfigurationByCombinedJoinedOpeningWidth",
                    Localization.GetString("globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth"),
                    Base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth);
                _allParameters.Add(rpdSelectTopSupport);
                allignParameters.Add(rpdSelectTopSupport);

                var rpSelectKTConfByCombinedJoinedOpeningWidth = RuleParameterExtended.CreateBooleanParameter(
                    "SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth",
                    Localization.GetString(
                        "globalLabelSelectKingTrimmerConfigurationByCombinedJoinedOpeningWidth"),
                    Base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);
                _allParameters.Add(rpSelectKTConfByCombinedJoinedOpeningWidth);
                allignParameters.Add(rpSelectKTConfByCombinedJoinedOpeningWidth);

                var rpSelectHeaderConfByCombinedJoinedOpeningWidth = RuleParameterExtended.CreateBooleanParameter(
                    "SelectHeaderConfigurationByCombinedJoinedOpeningWidth",
                    Localization.GetString("globalLabelSelectHeaderConfigurationByCombinedJoinedOpeningWidth"),
                    Base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth);
                _allParameters.Add(rpSelectHeaderConfByCombinedJoinedOpeningWidth);
                allignParameters.Add(rpSelectHeaderConfByCombinedJoinedOpeningWidth);

                // Variable name aside, this is the AllowBraceAnOpeningIntersection entry, and it
                // is saved under that name.
                var toReplacBools = RuleParameterExtended.CreateBooleanParameter("AllowBraceAnOpeningIntersection",
                    Localization.GetString("labelAllowBraceAnOpeningIntersection"),
                    Base.AllowBraceAnOpeningIntersection);
                _allParameters.Add(toReplacBools);
                allignParameters.Add(toReplacBools);

                // The fourth argument is GLOBAL_STATE.IsFloor(), in the position where other calls
                // pass the wall or wood-tool state.
                var resintPlates = RuleParameterExtended.CreateBooleanParameter(
                    "ReintersectStudsWithPlatesSolids",
                    FramingLocalizationUtils.GetString("globalCaptionReintersectStudsWithPlatesSolids",
                        "Reintersect Studs With Plates Solids"), Base.ReintersectStudsWithPlatesSolids,
                    GLOBAL_STATE.IsFloor());
                _allParameters.Add(resintPlates);
                allignParameters.Add(resintPlates);

                var switchRdigeatPlates = RuleParameterExtended.CreateBooleanParameter(
                    "TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound",
                    FramingLocalizationUtils.GetString("globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound",
                        "Turn On Ridges When Top Bottom Plates Cut Out Opening Found"),
                    Base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);
                // Created and then hidden explicitly; ShowHideSettings also sets its visibility by
                // name.
                switchRdigeatPlates.IsVisible = false;
                _allParameters.Add(switchRdigeatPlates);
                allignParameters.Add(switchRdigeatPlates);

                // Visible unless the configuration is siding, and ShowHideSettings sets it again
                // for siding. Its value drives the Z-justification entry through
                // PropertyChangedMy, which is invoked once for it at the end of
                // CreateRuleParameters.
                var rpEnableFormulasForWood = RuleParameterExtended.CreateBooleanParameter("enableFormulasForWood",
                    FramingLocalizationUtils.GetString("globalCaptionNewFramingAlgorithm", "New Framing Algorithm"),
                    Base.EnableFormulasForWoodElements);
                rpEnableFormulasForWood.IsVisible = !ConfigurationTypeUtils.IsSidingConfiguration(_ct);
                _allParameters.Add(rpEnableFormulasForWood);
                newAlgorithmParameters.Add(rpEnableFormulasForWood);

                var rpFrameElementsByLayerProfile = RuleParameterExtended.CreateBooleanParameter(
                    "frameLayersByCurrentLayerProfile",
                    FramingLocalizationUtils.GetString("labelFrameLayersByCurrentLayerProfile",
                        "Frame Layers By Current Layer Profile"), Base.FrameLayersByCurrentLayerProfile);
                // Visible only for floor or roof; when its value changes PropertyChangedMy makes
                // RotatePlateByHostFace read-only whenever this is false.
                rpFrameElementsByLayerProfile.IsVisible = GLOBAL_STATE.IsFloorRoof();
                newAlgorithmParameters.Add(rpFrameElementsByLayerProfile);
                _allParameters.Add(rpFrameElementsByLayerProfile);

                // Enum entry built by the generic factory; its last argument is the same negation
                // of FrameLayersByCurrentLayerProfile that PropertyChangedMy uses for its
                // read-only state. UpdateFromRuleParameters reads it back with UpdateEnum.
                var rProtTopBottomPlateOnFacePlaneRotation = RuleParameterExtended
                    .CreateEnumParameter<TopBottomPlateOnFacePlaneRotation>(
                        "RotatePlateByHostFace",
                        FramingLocalizationUtils.GetString("labelRotatePlateByHostFace", "Rotate Plate by Host Face"),
                        Base.RotatePlateByHostFace, GLOBAL_STATE.IsFloorRoof(),
                        !Base.FrameLayersByCurrentLayerProfile);
                rProtTopBottomPlateOnFacePlaneRotation.ToolTipDescription = "EnumDataTemplateHalfWidth";
                newAlgorithmParameters.Add(rProtTopBottomPlateOnFacePlaneRotation);
                _allParameters.Add(rProtTopBottomPlateOnFacePlaneRotation);

                // Hidden and read-only at creation with a literal caption; ShowHideSettings sets
                // its visibility only when the roof state is set.
                var rUseAdditionalFormulasRoof = RuleParameterExtended.CreateBooleanParameter(
                    "UseAdditionalFormulasRoof", "Use Additional Formulas", Base.UseAdditionalFormulasRoof);
                rUseAdditionalFormulasRoof.IsVisible = false;
                rUseAdditionalFormulasRoof.ReadOnly = true;
                newAlgorithmParameters.Add(rUseAdditionalFormulasRoof);
                _allParameters.Add(rUseAdditionalFormulasRoof);

                // Hidden and read-only, but present in both lists so the update step reads it back
                // like any other boolean.
                var rpRecalculateVConnections = RuleParameterExtended.CreateBooleanParameter(
                    "recalculateVConnections",
                    FramingLocalizationUtils.GetString("globalCaptionRecalculateVConnections",
                        "Recalculate V Connections"),
                    Base.RecalculateVConnections);
                rpRecalculateVConnections.ReadOnly = true;
                rpRecalculateVConnections.IsVisible = false;
                _allParameters.Add(rpRecalculateVConnections);
                newAlgorithmParameters.Add(rpRecalculateVConnections);

                // Z-justification choice entry; it is placed only in the Z-justification group
                // list.
                RuleParameterExtended rpZJustification = new RuleParameterExtended
                {
                    Name = "rpZJustification",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionZJustification", "Z-Justification")
                };

                foreach (BeamZJustification item in Enum.GetValues(typeof (BeamZJustification)))
                {
                    // Choices are limited to members for which IsValidForCurrentTool holds.
                    if (item.IsValidForCurrentTool())
                    {
                        rpZJustification.AddKeyValue(Enum.GetName(typeof (BeamZJustification), item),
                            item.GetDescription(), string.Empty);
                    }
                }

                rpZJustification.SetDataType(typeof (string));
                // The value is the current member name; when the new algorithm switch is on,
                // PropertyChangedMy overwrites it with Origin and locks it.
                rpZJustification.ValueString = Enum.GetName(typeof (BeamZJustification),
                    Base.ZJustification);
                zJustificationParameters.Add(rpZJustification);

                //Frame Plates group start
                var rpNumberTopBottomPlates = new RuleParameterExtended();
                // The numbering entries start hidden and are among those ShowHideSettings toggles
                // as a set together with ruleDisallowJoins.
                rpNumberTopBottomPlates.IsVisible = false;
                rpNumberTopBottomPlates.Name = "ruleNumberTopBottomPlates";
                rpNumberTopBottomPlates.Caption = FramingLocalizationUtils.GetString(
                    "globalCaptionNumberTopBottomPlates", "Number Top & Bottom Plates");
                rpNumberTopBottomPlates.ValueString = Convert.ToString(Base.NumberTopBottomPlates);
                rpNumberTopBottomPlates.SetDataType(typeof(bool));

                _allParameters.Add(rpNumberTopBottomPlates);
                framePlatesParameters.Add(rpNumberTopBottomPlates);

                var rpSpecialStudNumbering = new RuleParameterExtended();
                rpSpecialStudNumbering.IsVisible = false;
                rpSpecialStudNumbering.Name = "ruleSpecialStudNumbering";
                rpSpecialStudNumbering.Caption = FramingLocalizationUtils.GetString(
                    "globalCaptionSpecialStudNumbering", "Special Stud Numbering");
                rpSpecialStudNumbering.ValueString = Convert.ToString(Base.SpecialStudNumbering);
                rpSpecialStudNumbering.SetDataType(typeof(bool));

                _allParameters.Add(rpSpecialStudNumbering);
                framePlatesParameters.Add(rpSpecialStudNumbering);

                // Read back in the update step through UpdateDoubleLength under the name
                // MinimalPlateLength.
                var doubleLengthMinPlateLenght = RuleParameterExtended.CreateDoubleLengthParameter(
                    "MinimalPlateLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalPlateLength", "Minimal Plate Length"),
                    Base.MinimalPlateLength, doc);
                doubleLengthMinPlateLenght.ToolTipDescription = "DefaultDataTemplateHalfLength";
                _allParameters.Add(doubleLengthMinPlateLenght);
                framePlatesParameters.Add(doubleLengthMinPlateLenght);

                //Noggins
                var min = RuleParameterExtended.CreateLength(
                    doc, "ruleMinimalNoggingCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalNoggingCutLength",
                        "Minimal Nogging Cut Length"), Base.MinimalNoggingCutLength!.Value, "", true, false,
                    "");

                // The minimal nogging cut length above is built with CreateLength instead, with
                // the document first plus extra string and flag arguments; the update step reads
                // that one back with GetLenghtValueDoubleFromDoubleOfFractional inside its own
                // catch.
                var max = RuleParameterExtended.CreateDoubleLengthParameter(
                    "MaximumNoggingCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMaximumNoggingCutLength",
                        "Maximum Nogging Cut Length"), Base.MaximumNoggingCutLength!.Value,
                    doc);
                max.ToolTipDescription = "DefaultDataTemplateHalfLength";

                // Split-at-stud switch for noggings, added to the frame plates group with the
                // lengths around it.
                var nogsSplits = RuleParameterExtended.CreateBooleanParameter("SplitNoggingAtStud",
                    FramingLocalizationUtils.GetString("globalCaptionSplitNoggingAtStud", "Split Nogging At Stud"),
                    Base.SplitNoggingAtStud);

                var ruleMinimalStudCutLength = RuleParameterExtended.CreateDoubleLengthParameter(
                    "MinimalStudCutLength",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalStudCutLength",
                        "Minimal Stud cut Length"), Base.MinimalStudCutLength!.Value, doc);

                // The four nogging and stud entries were created above and are added here in the
                // order minimum, maximum, split, stud cut, which is their order in the frame
                // plates list.
                _allParameters.Add(min);
                framePlatesParameters.Add(min);
                _allParameters.Add(max);
                framePlatesParameters.Add(max);
                _allParameters.Add(nogsSplits);
                framePlatesParameters.Add(nogsSplits);
                _allParameters.Add(ruleMinimalStudCutLength);
                framePlatesParameters.Add(ruleMinimalStudCutLength);

                // Siding limits use CreateLength and are read back by the UpdateDouble helpers
                // under the names given here.
                var ruleSplitSidingIfMinRemainigWidthIsLess = RuleParameterExtended.CreateLength(
                    doc, "ruleSplitSidingIfRemainingWidthLessThen",
                    FramingLocalizationUtils.GetString("globalCaptionSplitSidingIfRemainingWidthLessThen",
                        "Siding: Split If Remaining Width Less Than"),
                    Base.SplitSidingIfRemainingWidthLessThen, "", true, false, "");
                _allParameters.Add(ruleSplitSidingIfMinRemainigWidthIsLess);
                framePlatesParameters.Add(ruleSplitSidingIfMinRemainigWidthIsLess);

                var ruleMinimalSidingWithLastRow = RuleParameterExtended.CreateLength(
                    doc, "ruleMinimalSidingWithLastRow",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalSidingWithLastRow",
                        "Minimal Siding Width"), Base.MinimalSidingWithLastRow, "", true, false, "");
                _allParameters.Add(ruleMinimalSidingWithLastRow);
                framePlatesParameters.Add(ruleMinimalSidingWithLastRow);

                var rulMinimumLegthOfTimberSplit = RuleParameterExtended.CreateLength(
                    doc, "rulMinimumLegthOfTimberSplit",
                    FramingLocalizationUtils.GetString("globalCaptionMinLegthOfTimberSplit",
                        "Min Lenght of Timber  (Split)"), Base.MinimumLegthOfTimberSplit, "", true, false, "");
                // For the steel tool only the caption changes; the name stays
                // rulMinimumLegthOfTimberSplit, so the update path is the same for every tool.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    rulMinimumLegthOfTimberSplit.Caption = FramingLocalizationUtils.GetString(
                        "globalCaptionMinLegthOfTimberSplitSteel", "Minimum generated final parts length");
                }

                _allParameters.Add(rulMinimumLegthOfTimberSplit);
                framePlatesParameters.Add(rulMinimumLegthOfTimberSplit);

                var ruleMaximumLegthOfTimber = RuleParameterExtended.CreateLength(
                    doc, "ruleMaximumLegthOfTimber",
                    FramingLocalizationUtils.GetString("globalCaptionMaxLegthOfTimber",
                        "Max Lenght of Timber"), Base.MaximumLegthOfTimber!.Value, "", true, false, "");
                // Same caption-only switch for steel as above; the name ruleMaximumLegthOfTimber
                // is unchanged.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    ruleMaximumLegthOfTimber.Caption = FramingLocalizationUtils.GetString(
                        "globalCaptionMaxLegthOfTimberSteel", "Maximum Beam Length (standard steel beam limit)");
                }

                _allParameters.Add(ruleMaximumLegthOfTimber);
                framePlatesParameters.Add(ruleMaximumLegthOfTimber);

                // Half-length template entry for the top, cover, bottom and pad timber length,
                // read with !.Value.
                var MaximumLengthOfTimberForTopCoverBottomPad = RuleParameterExtended
                    .CreateDoubleLengthParameter("MaximumLengthOfTimberForTopCoverBottomPad",
                        FramingLocalizationUtils.GetString("globalCaptionMaximumLengthOfTimberForTopCoverBottomPad",
                            "Maximum Length Of Timber For Top/Cover/Bottom/Pad"),
                        Base.MaximumLengthOfTimberForTopCoverBottomPad!.Value, doc);
                MaximumLengthOfTimberForTopCoverBottomPad.ToolTipDescription = "DefaultDataTemplateHalfLength";
                _allParameters.Add(MaximumLengthOfTimberForTopCoverBottomPad);
                framePlatesParameters.Add(MaximumLengthOfTimberForTopCoverBottomPad);

                // Read back in the update step with a direct FindParameter call inside a catch
                // rather than a helper.
                var ruleMaximumLegthOfTimberSplitLenthen = RuleParameterExtended.CreateLength(
                    doc, "ruleMaximumLegthOfTimberSplitLenthen",
                    Localization.GetString("globalCaptionMaxLegthOfTimberSplitLenthen"),
                    Base.MaximumLegthOfTimberSplitLenthen!.Value, "", true, false, "");
                _allParameters.Add(ruleMaximumLegthOfTimberSplitLenthen);
                framePlatesParameters.Add(ruleMaximumLegthOfTimberSplitLenthen);

                // The fifth argument is the split gaps flag from global state.
                RuleParameterExtended cgSplitStudGap = RuleParameterExtended.CreateDoubleLengthParameter(
                    "SplitStudGap",
                    FramingLocalizationUtils.GetString("globalCaptionSplitStudGap", "Split Stud Gap"),
                    Base.SplitStudGap, doc, GLOBAL_STATE.IsSplitGapsEnabled());
                _allParameters.Add(cgSplitStudGap);
                framePlatesParameters.Add(cgSplitStudGap);

                var splitTopBottPlatesFromSameSide = RuleParameterExtended.CreateBooleanParameter(
                    "SplitTopBottomPlatesFromSameSide",
                    FramingLocalizationUtils.GetString("globalCaptionSplitPlatesFromSameSide",
                        "Split Top/Bottom Plates from the same side"), Base.SplitTopBottomPlatesFromSameSide);
                _allParameters.Add(splitTopBottPlatesFromSameSide);
                framePlatesParameters.Add(splitTopBottPlatesFromSameSide);

                // Special split rule for segmented plates; its visibility comes from the state
                // checks below.
                var useSpecRule = RuleParameterExtended.CreateBooleanParameter(
                    "rpUseSplitPlatesWithMinimalLastElementLengthRule",
                    FramingLocalizationUtils.GetString("globalCaptionSpecialSplitRule",
                        "Use special Rules(Segmented Plates)"), Base.UseSpecialRuleForSplitPlates);
                // Visible for the floor state, the Rockwool tool or the wall state; IsRockwoolTool
                // is read as a property, not called.
                useSpecRule.IsVisible = GLOBAL_STATE.IsFloor() || GLOBAL_STATE.IsRockwoolTool ||
                                        GLOBAL_STATE.IsWall();
                _allParameters.Add(useSpecRule);
                framePlatesParameters.Add(useSpecRule);

                // Nogging-to-plate limit entries go into their group list first and are then
                // copied into _allParameters in one AddRange, so the update finds them by name
                // like the rest.
                noggingLimitParameters.Add(RuleParameterExtended.CreateBooleanParameter("MeasureDistanceBetweenAxis",
                    FramingLocalizationUtils.GetString("globalCaptionMeasureDistBetweenAxies",
                        "Measure distance between axis"), Base.NoggingToPlateLimits.MeasureDistanceBetweenAxis));
                noggingLimitParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("MinimalDistance",
                    FramingLocalizationUtils.GetString("globalCaptionMinimalDistance", "Minimal distance"),
                    Base.NoggingToPlateLimits.MinimalDistance, doc));
                _allParameters.AddRange(noggingLimitParameters);

                //Cut group start
                var cutParameters = new ObservableCollectionEx<RuleParameterExtended>();
                // Cut settings are split into a visible main group and a second group that starts
                // hidden; ShowHideSettings sets the second one by its name instanceCutGroup_Rule.
                var cutMainParameters = new ObservableCollectionEx<RuleParameterExtended>();

                var gbCutMain = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    IsVisible = true,
                    Name = "instanceCutGroupMain_Rule",
                    Caption = string.Empty,
                    ValueObject = cutMainParameters
                };
                var gbCut = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    IsVisible = false,
                    Name = "instanceCutGroup_Rule",
                    Caption = string.Empty,
                    ValueObject = cutParameters
                };

                // Cut beams switch, first entry of the main cut group.
                RuleParameterExtended rpCutBeams = new RuleParameterExtended
                {
                    Name = "CutBeams_StudsRule",
                    Caption = Localization.GetString("globalCaptionCutBeams"),
                    ValueString = Convert.ToString(Base.CutBeams)
                };
                rpCutBeams.SetDataType(typeof(bool));
                _allParameters.Add(rpCutBeams);
                cutMainParameters.Add(rpCutBeams);

                // The fourth argument is the wood tool state.
                var cutNonSteepedRidges = RuleParameterExtended.CreateBooleanParameter("CutNonSteepedRidges",
                    FramingLocalizationUtils.GetString("globalCaptionCutUnstepedRidges", "Cut Unsteped Ridges"),
                    Base.CutNonSteepedRidges, GLOBAL_STATE.IsWoodTool());
                _allParameters.Add(cutNonSteepedRidges);
                cutMainParameters.Add(cutNonSteepedRidges);

                RuleParameterExtended rpCutOnlyWithSameFrameBeams = new RuleParameterExtended
                {
                    Name = "CutOnlyWithSameFrameBeamsRule",
                    Caption = Localization.GetString("globalCaptionCutOnlyWithSameFrameBeams"),
                    ValueString = Convert.ToString(Base.CutOnlyWithSameFrameBeams)
                };
                rpCutOnlyWithSameFrameBeams.SetDataType(typeof(bool));
                _allParameters.Add(rpCutOnlyWithSameFrameBeams);
                cutMainParameters.Add(rpCutOnlyWithSameFrameBeams);

                RuleParameterExtended rpCutPartHostFrameElements = new RuleParameterExtended
                {
                    Name = "cutPartHostWithFrameElementsRule",
                    Caption = Localization.GetString("globalCaptionCutPartHostWithFrameElements"),
                    ValueString = Convert.ToString(Base.CutPartHostWithFrameElements)
                };
                rpCutPartHostFrameElements.SetDataType(typeof(bool));
                _allParameters.Add(rpCutPartHostFrameElements);
                cutMainParameters.Add(rpCutPartHostFrameElements);

                var noggingsWitnOpeningsCut = RuleParameterExtended.CreateBooleanParameter(
                    "ruleCutNoggingsWithOpenings",
                    FramingLocalizationUtils.GetString("globalCaptionCutNoggingsWithOpenings",
                        "Cut Nogings With Openings"), Base.CutNoggingsWithOpenings);
                _allParameters.Add(noggingsWitnOpeningsCut);
                cutMainParameters.Add(noggingsWitnOpeningsCut);

                var cutLogEndsEnabled = RuleParameterExtended.CreateBooleanParameter("CutLogEnds",
                    Localization.GetString("globalCaptionCutLogEnds"), Base.CutLogEnds);
                // Because && binds tighter than ||, this reads as wall and wood tool, or wood tool
                // and OPEN_ALL_TREE; for example a wood tool on a floor shows the entry only when
                // OPEN_ALL_TREE is set, and a non-wood tool never shows it.
                cutLogEndsEnabled.IsVisible = GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsWoodTool() ||
                                       GLOBAL_STATE.IsWoodTool() && GLOBAL_SETTINGS.OPEN_ALL_TREE;
                _allParameters.Add(cutLogEndsEnabled);
                cutMainParameters.Add(cutLogEndsEnabled);

                // Top and bottom plate cut and its inverse go into the second cut group, so they
                // are shown or hidden with that group rather than on their own.
                var cutTopBotPlates = new RuleParameterExtended();
                cutTopBotPlates.Name = "CutTopBottomPlates_StudsRule";
                cutTopBotPlates.Caption = FramingLocalizationUtils.GetString("globalCutTopBottomPlateSetting",
                    "Cut Top Bottom Plate");
                cutTopBotPlates.ValueString = Convert.ToString(Base.CutTopBottomPlates);
                cutTopBotPlates.SetDataType(typeof(bool));
                _allParameters.Add(cutTopBotPlates);
                cutParameters.Add(cutTopBotPlates);

                var inverseTopBottomPlateCut = new RuleParameterExtended();
                inverseTopBottomPlateCut.Name = "inverseTopBottomPlateCut";
                inverseTopBottomPlateCut.Caption = Localization.GetString("globalCutTopBottomPlatesInverse");
                inverseTopBottomPlateCut.ValueString = Convert.ToString(Base.InverseTopBottomPlateCut);
                inverseTopBottomPlateCut.SetDataType(typeof(bool));
                _allParameters.Add(inverseTopBottomPlateCut);
                cutParameters.Add(inverseTopBottomPlateCut);

                // Both cut groups follow the nogging group in the collection.
                _instanceRuleParameters.Add(gbCutMain);
                _instanceRuleParameters.Add(gbCut);
                //Cut group end

                var otherParameters = new ObservableCollectionEx<RuleParameterExtended>();
                // Group for rotation, miter, join and host reaction options.
                var gbOther = new RuleParameterExtended();
                gbOther.ToolTipDescription = "Black";
                gbOther.Name = "instanceOtherGroup_Rule";
                gbOther.Caption = string.Empty;
                gbOther.ValueObject = otherParameters;

                // The two write-left-right switches are independent booleans read back by name.
                var writeLeftRightToRightSideRotateType = RuleParameterExtended.CreateBooleanParameter(
                    "ruleWriteLeftRightToRightSideRotateType",
                    Localization.GetString("globalCaptionWriteLeftRightToRightSideRotateType"),
                    Base.WriteLeftRightToRightSideRotateType);
                _allParameters.Add(writeLeftRightToRightSideRotateType);
                otherParameters.Add(writeLeftRightToRightSideRotateType);
                var writeLeftRightParametersToFrameEndStuds = RuleParameterExtended.CreateBooleanParameter(
                    "WriteLeftRightParametersToFrameEndStuds",
                    Localization.GetString("globalCaptionWriteLeftRightParametersToFrameEndStuds"),
                    Base.WriteLeftRightParametersToFrameEndStuds);
                _allParameters.Add(writeLeftRightParametersToFrameEndStuds);
                otherParameters.Add(writeLeftRightParametersToFrameEndStuds);

                // Rotation choice entry for the right side, saved by Enum.Parse on its value
                // string.
                var rpRightSideRotateType = new RuleParameterExtended();
                rpRightSideRotateType.Name = "RotateType";
                rpRightSideRotateType.Caption = Localization.GetString("globalCaptionRightSideRotateType");

                foreach (RightSideRotateType item in Enum.GetValues(typeof (RightSideRotateType)))
                {
                    // DoNotRotate is left out of the right-side choices, though a stored
                    // DoNotRotate is still assigned as the value below.
                    if (item != RightSideRotateType.DoNotRotate)
                    {
                        rpRightSideRotateType.AddKeyValue(Enum.GetName(typeof (RightSideRotateType), item),
                            item.GetDescription(), string.Empty);
                    }
                }

                rpRightSideRotateType.ValueString = Enum.GetName(typeof (RightSideRotateType),
                    Base.RIGHT_SIDE_ROTATE_TYPE);
                rpRightSideRotateType.SetDataType(typeof (string));

                _allParameters.Add(rpRightSideRotateType);
                otherParameters.Add(rpRightSideRotateType);

                var rpBottomPlateRotate = new RuleParameterExtended();
                rpBottomPlateRotate.Name = "bottomPlateRotateType";
                rpBottomPlateRotate.Caption = Localization.GetString("globalCaptionBottomPlateRotateType",
                    "Bottom Plate Rotate Type");

                foreach (RightSideRotateType item in Enum.GetValues(typeof (RightSideRotateType)))
                {
                    // Bottom plate choices are only the enum's default member, value zero, and
                    // Flip.
                    if (item == default(RightSideRotateType) || item == RightSideRotateType.Flip)
                    {
                        rpBottomPlateRotate.AddKeyValue(Enum.GetName(typeof (RightSideRotateType), item),
                            item.GetDescription(), string.Empty);
                    }
                }

                rpBottomPlateRotate.ValueString = Enum.GetName(typeof (RightSideRotateType),
                    Base.BottomPlateRotateType);
                rpBottomPlateRotate.SetDataType(typeof (string));

                _allParameters.Add(rpBottomPlateRotate);
                otherParameters.Add(rpBottomPlateRotate);

                //MITER
                RuleParameterExtended rpMitterTopBottomPlates = new RuleParameterExtended
                {
                    Name = "ruleMitterTopBottomPlates",
                    Caption = Localization.GetString("ruleMitterTopBottomPlates"),
                    ValueString = Convert.ToString(Base.MitterTopBottomPlates!.Value),
                    IsVisible = !GLOBAL_STATE.IsRoof()
                };
                // Plate miter and its wall-tool variant are hidden when the roof state is set;
                // this one reads MitterTopBottomPlates with !.Value, so a null setting stops the
                // build here.
                rpMitterTopBottomPlates.SetDataType(typeof(bool));
                _allParameters.Add(rpMitterTopBottomPlates);
                otherParameters.Add(rpMitterTopBottomPlates);

                // The fourth argument is false; this entry is also among those ShowHideSettings
                // toggles.
                var rpMiterNoggingConnectingToFrameSide = RuleParameterExtended.CreateBooleanParameter(
                    "MiterNoggingEndsConnectedToFrameSide",
                    FramingLocalizationUtils.GetString("globalCaptionMiterNoggingConnectingToFrameSide", ""),
                    Base.MiterNoggingEndsConnectedToFrameSide, false);
                _allParameters.Add(rpMiterNoggingConnectingToFrameSide);
                otherParameters.Add(rpMiterNoggingConnectingToFrameSide);

                RuleParameterExtended rpApplyMitterOffToWallToolMitterTopBottomPlates = new RuleParameterExtended
                {
                    Name = "applyMitterOffToWallToolMitterTopBottomPlates",
                    Caption = Localization.GetString("ruleApplyMitterOffToWallToolMitterTopBottomPlates"),
                    ValueString = Convert.ToString(Base.ApplyMitterOffToWallToolMitterTopBottomPlates),
                    IsVisible = !GLOBAL_STATE.IsRoof()
                };
                rpApplyMitterOffToWallToolMitterTopBottomPlates.SetDataType(typeof(bool));
                _allParameters.Add(rpApplyMitterOffToWallToolMitterTopBottomPlates);
                otherParameters.Add(rpApplyMitterOffToWallToolMitterTopBottomPlates);

                // Variable name aside, this is the DoNotMiterPlatesIfNoBeams entry.
                var tonsOfMitterFramebeams = RuleParameterExtended.CreateBooleanParameter(
                    "DoNotMiterPlatesIfNoBeams",
                    FramingLocalizationUtils.GetString("globalCaptionDoNotMiterPlatesIfNoBeams",
                        "Do Not Miter Plates If No Beams"), Base.DoNotMiterPlatesIfNoBeams);
                _allParameters.Add(tonsOfMitterFramebeams);
                otherParameters.Add(tonsOfMitterFramebeams);

                // Hidden at creation and toggled by ShowHideSettings; read with !.Value like the
                // plate miter setting.
                RuleParameterExtended rpMitterSideStudPlates = new RuleParameterExtended();
                rpMitterSideStudPlates.Name = "ruleMitterSideStudPlates";
                rpMitterSideStudPlates.IsVisible = false;
                rpMitterSideStudPlates.Caption = Localization.GetString("ruleMitterSideStudPlates");
                rpMitterSideStudPlates.ValueString = Convert.ToString(Base.MitterSideStudPlates!.Value);
                rpMitterSideStudPlates.SetDataType(typeof(bool));
                _allParameters.Add(rpMitterSideStudPlates);
                otherParameters.Add(rpMitterSideStudPlates);

                // Miter of plate end points, kept visible by default.
                RuleParameterExtended rpSpecialMiterPerpendicularPlates = RuleParameterExtended
                    .CreateBooleanParameter("SpecialMiterPerpendicularPlates",
                        FramingLocalizationUtils.GetString("globalCaptionSpecialMiterPerpendicularPlates",
                            "Miter Plate End Points"), Base.SpecialMiterPerpendicularPlates);
                _allParameters.Add(rpSpecialMiterPerpendicularPlates);
                otherParameters.Add(rpSpecialMiterPerpendicularPlates);

                // Hidden and read-only; ShowHideSettings flips its visibility together with
                // ruleDisallowJoins.
                RuleParameterExtended rpCalculateDL = new RuleParameterExtended();
                rpCalculateDL.Name = "ruleCalculateDL";
                rpCalculateDL.ReadOnly = true;
                rpCalculateDL.IsVisible = false;
                rpCalculateDL.Caption = Localization.GetString("ruleCalculateDL");
                rpCalculateDL.ValueString = Convert.ToString(Base.CalculateDL);
                rpCalculateDL.SetDataType(typeof(bool));
                _allParameters.Add(rpCalculateDL);
                otherParameters.Add(rpCalculateDL);

                // ruleDisallowJoins is the reference entry for ShowHideSettings: its current
                // visibility decides whether the whole set is shown or hidden on the next call, so
                // it must stay in _allParameters under this exact name.
                RuleParameterExtended rpDissallowJoins = new RuleParameterExtended();
                rpDissallowJoins.Name = "ruleDisallowJoins";
                rpDissallowJoins.IsVisible = false;
                rpDissallowJoins.Caption = Localization.GetString("ruleDisallowJoins");
                rpDissallowJoins.ValueString = Convert.ToString(Base.DissallowJoins!.Value);
                rpDissallowJoins.SetDataType(typeof(bool));
                _allParameters.Add(rpDissallowJoins);
                otherParameters.Add(rpDissallowJoins);

                // The four host-attachment reactions take the wall state as fourth argument and
                // are added to both lists in the order top interior, top exterior, bottom
                // interior, bottom exterior.
                var rpReactIfToroHostIsAttachedInteriorWall = RuleParameterExtended.CreateBooleanParameter(
                    "ReactIfFrameHostTopIsAttachedInteriorWall",
                    Localization.GetString("globalCaptionReactIfFrameHostIsAttachedInteriorWalls"),
                    Base.ReactIfFrameHostTopIsAttachedInteriorWall,
                    GLOBAL_STATE.IsWall());
                var rpReactIfToroHostIsAttachedExeteriorWall = RuleParameterExtended.CreateBooleanParameter(
                    "ReactIfFrameHostTopIsAttachedExteriorWall",
                    Localization.GetString("globalCaptionReactIfFrameHostIsAttachedExteriorWalls"),
                    Base.ReactIfFrameHostTopIsAttachedExteriorWall,
                    GLOBAL_STATE.IsWall());
                var rpReactIfBotHostIsAttachedInteriorWall = RuleParameterExtended.CreateBooleanParameter(
                    "ReactIfFrameHostBottomIsAttachedInteriorWall",
                    Localization.GetString("globalCaptionReactIfFrameHostBottomIsAttachedInteriorWalls"),
                    Base.ReactIfFrameHostBottomIsAttachedInteriorWall,
                    GLOBAL_STATE.IsWall());
                var rpReactIfBotHostIsAttachedExteriorWall = RuleParameterExtended.CreateBooleanParameter(
                    "ReactIfFrameHostBottomIsAttachedExteriorWall",
                    Localization.GetString("globalCaptionReactIfFrameHostBottomIsAttachedExteriorWalls"),
                    Base.ReactIfFrameHostBottomIsAttachedExteriorWall,
                    GLOBAL_STATE.IsWall());

                _allParameters.Add(rpReactIfToroHostIsAttachedInteriorWall);
                _allParameters.Add(rpReactIfToroHostIsAttachedExeteriorWall);
                _allParameters.Add(rpReactIfBotHostIsAttachedInteriorWall);
                _allParameters.Add(rpReactIfBotHostIsAttachedExteriorWall);
                otherParameters.Add(rpReactIfToroHostIsAttachedInteriorWall);
                otherParameters.Add(rpReactIfToroHostIsAttachedExeteriorWall);
                otherParameters.Add(rpReactIfBotHostIsAttachedInteriorWall);
                otherParameters.Add(rpReactIfBotHostIsAttachedExteriorWall);

                // The two copy-parameter switches are plain booleans read back under
                // CopyParametersFromHost and CopyParametersFromAlignedElements.
                var copyParemetersFromHost = RuleParameterExtended.CreateBooleanParameter(
                    "CopyParametersFromHost",
                    FramingLocalizationUtils.GetString("globalCaptionCopyParametersFromHost",
                        "Copy Parameters From Host"), Base.CopyParametersFromHost);
                _allParameters.Add(copyParemetersFromHost);
                otherParameters.Add(copyParemetersFromHost);

                var copyParemetersFromAllignedElements = RuleParameterExtended.CreateBooleanParameter(
                    "CopyParametersFromAlignedElements",
                    FramingLocalizationUtils.GetString("globalCaptionCopyParametersFromAlignedElements",
                        "Copy Parameters From Aligned Elements"), Base.CopyParametersFromAlignedElements);
                _allParameters.Add(copyParemetersFromAllignedElements);
                otherParameters.Add(copyParemetersFromAllignedElements);

                // Other group appended after the two cut groups.
                _instanceRuleParameters.Add(gbOther);

                //Studs restart miscellaneous group start
                var gbstudsRestMisc = new ObservableCollectionEx<RuleParameterExtended>();

                // Single entry of the studs restart misc group.
                RuleParameterExtended rpConsiderJoins = new RuleParameterExtended();
                rpConsiderJoins.Name = "considerJoinsInOnElementBoundsAsCrossing";
                rpConsiderJoins.Caption =
                    Localization.GetString("globalCaptionJoinsOnElementBoundsAreCrossingDet",
                        "Joins on Element Bounds are Crossing (Details)");
                rpConsiderJoins.ValueString = Convert.ToString(Base.ConsiderJoinsInOnElementBoundsAsCrossing);
                rpConsiderJoins.SetDataType(typeof(bool));
                _allParameters.Add(rpConsiderJoins);
                gbstudsRestMisc.Add(rpConsiderJoins);

                RuleParameterExtended gbstudsRestMiscAll = new RuleParameterExtended();
                gbstudsRestMiscAll.ToolTipDescription = "Black";
                gbstudsRestMiscAll.Name = "miscInstanceGroup_Rule";
                gbstudsRestMiscAll.Caption = string.Empty;
                gbstudsRestMiscAll.ValueObject = gbstudsRestMisc;

                // Misc group follows the other group.
                _instanceRuleParameters.Add(gbstudsRestMiscAll);
                //Studs restart miscellaneous group end

                //Sloped studs offset settings group start
                var gbsNonSteepedRidges = new ObservableCollectionEx<RuleParameterExtended>();

                // The wall state is the fourth argument; this entry and the top sloped offset
                // switch form the sloped plate group.
                var rpRecalculateOpeningProfileAfterOffset = RuleParameterExtended.CreateBooleanParameter(
                    "RecalculateOpeningProfileAfterOffset",
                    FramingLocalizationUtils.GetString("globalCaptionRecalculateOpeningProfileAfterOffset",
                        "Recalculate Opening Profile After Offset"), Base.RecalculateOpeningProfileAfterOffset,
                    GLOBAL_STATE.IsWall());
                _allParameters.Add(rpRecalculateOpeningProfileAfterOffset);
                gbsNonSteepedRidges.Add(rpRecalculateOpeningProfileAfterOffset);

                RuleParameterExtended rpEnableTopSlopedOffset = new RuleParameterExtended
                {
                    Name = "enableTopSlopedOffset",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionEnableTopSlopedOffset",
                        "Enable Top Sloped Offset"),
                    ValueString = Convert.ToString(Base.EnableTopSlopedOffset)
                };
                rpEnableTopSlopedOffset.SetDataType(typeof(bool));
                _allParameters.Add(rpEnableTopSlopedOffset);
                gbsNonSteepedRidges.Add(rpEnableTopSlopedOffset);

                var gbSlopedPlates = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "slopedPlateParametersGroupBox",
                    Caption = string.Empty,
                    ValueObject = gbsNonSteepedRidges
                };
                // Last group entry; after it the root is added to RuleParameters.
                _instanceRuleParameters.Add(gbSlopedPlates);
                //Sloped studs offset settings group end

                RuleParameters.Add(gb);

                // The root and every group entry are appended to _allParameters after all leaves,
                // so SetVisibility can find group names such as instanceCutGroup_Rule and
                // instanceNewAlgorithmFamingGroup in the flat list.
                foreach (var item in RuleParameters)
                {
                    _allParameters.Add(item);
                }

                foreach (var item in _instanceRuleParameters)
                {
                    _allParameters.Add(item);
                }
            }
            catch
            {
            }

            // ruleDisallowJoins starts hidden, so the first call sees it invisible and shows the
            // whole set, and the second sees it visible and hides the set again; every entry
            // ShowHideSettings names ends hidden. If the build stopped before ruleDisallowJoins
            // was added, both calls get true and the entries that do exist are shown.
            ShowHideSettings();
            ShowHideSettings();

            // Runs the Z-justification rule once for the stored formulas value: when it is on,
            // rpZJustification is set to Origin and locked. If the entry is not found the sender
            // is null and nothing happens; otherwise the call is also forwarded to
            // PropertyChangedHandler.
            PropertyChangedMy(_allParameters.FindParameter("enableFormulasForWood"),
                new PropertyChangedEventArgs("enableFormulasForWood"));
        }

        /// <summary>
        /// Copies every edited value back into Base. It depends on CreateRuleParameters having run,
        /// since the group view models and _allParameters are only assigned there and the first
        /// line dereferences one of them. A name not found leaves the Base value in place through
        /// the private helpers, while the direct FindParameter calls sit in catch blocks that keep
        /// Base unchanged on failure.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // The group view models write their own fields into Base: this one first, the frame
            // openings one after the split settings, and the opening elements one, which needs
            // doc, after Z-justification.
            _studSpacingRestartGroupSettingsVm.UpdateModel();
            Base.ConsiderJoinsInOnElementBoundsAsCrossing =
                UpdateBoolean("considerJoinsInOnElementBoundsAsCrossing",
                    Base.ConsiderJoinsInOnElementBoundsAsCrossing);

            Base.EnableTopSlopedOffset = UpdateBoolean("enableTopSlopedOffset", Base.EnableTopSlopedOffset);
            Base.RecalculateOpeningProfileAfterOffset = UpdateBoolean("RecalculateOpeningProfileAfterOffset",
                Base.RecalculateOpeningProfileAfterOffset);

            Base.NumberTopBottomPlates = UpdateBoolean("ruleNumberTopBottomPlates", Base.NumberTopBottomPlates);
            Base.SpecialStudNumbering = UpdateBoolean("ruleSpecialStudNumbering", Base.SpecialStudNumbering);

            Base.JoinsAreToOwnLocationPoint = UpdateBoolean("joinsAreToOwnLocationPoint",
                Base.JoinsAreToOwnLocationPoint);

            Base.CutLogEnds = UpdateBoolean("CutLogEnds", Base.CutLogEnds);

            // The UpdateDouble overload is chosen by the type of the Base property; the nullable
            // one keeps null when the entry is not found.
            Base.SplitSidingIfRemainingWidthLessThen = UpdateDouble("ruleSplitSidingIfRemainingWidthLessThen", doc,
                Base.SplitSidingIfRemainingWidthLessThen);
            Base.MinimalSidingWithLastRow = UpdateDouble("ruleMinimalSidingWithLastRow", doc,
                Base.MinimalSidingWithLastRow);
            Base.MinimumLegthOfTimberSplit = UpdateDouble("rulMinimumLegthOfTimberSplit", doc,
                Base.MinimumLegthOfTimberSplit);

            Base.MaximumLegthOfTimber = UpdateDouble("ruleMaximumLegthOfTimber", doc,
                Base.MaximumLegthOfTimber);
            Base.MaximumLengthOfTimberForTopCoverBottomPad = UpdateDouble(
                "MaximumLengthOfTimberForTopCoverBottomPad", doc,
                Base.MaximumLengthOfTimberForTopCoverBottomPad);

            // Read without a helper: an entry not found or a null setting throws, and the catch
            // keeps the old value.
            try
            {
                Base.MaximumLegthOfTimberSplitLenthen = _allParameters
                    .FindParameter("ruleMaximumLegthOfTimberSplitLenthen")
                    .GetLenghtValueDoubleFromDoubleOfFractional(doc,
                        Base.MaximumLegthOfTimberSplitLenthen!.Value);
            }
            catch
            {
            }
            
            // These go through extension methods on the collection instead of the private helpers.
            Base.SplitStudGap = _allParameters.UpdateDoubleLength("SplitStudGap", doc, Base.SplitStudGap);
            Base.SplitTopBottomPlatesFromSameSide = _allParameters.UpdateBoolean("SplitTopBottomPlatesFromSameSide",
                Base.SplitTopBottomPlatesFromSameSide);

            Base.UseSpecialRuleForSplitPlates = _allParameters.UpdateBoolean(
                "rpUseSplitPlatesWithMinimalLastElementLengthRule", Base.UseSpecialRuleForSplitPlates);
            
            _frameOpeningsGroupSettingsVm.UpdateModel();
            
            Base.EnableFormulasForWoodElements = UpdateBoolean("enableFormulasForWood",
                Base.EnableFormulasForWoodElements);
            Base.RecalculateVConnections = UpdateBoolean("recalculateVConnections",
                Base.RecalculateVConnections);
            // Z-justification is read back by member name inside a catch, so an unparsable value
            // keeps the current setting.
            try
            {
                Base.ZJustification = _allParameters.UpdateEnum<BeamZJustification>("rpZJustification",
                    Base.ZJustification);
            }
            catch
            {
            }
            
            _openingElementsGroupSettingsVm.UpdateModel(doc);
            try
            {
                // Same direct read as the split-lengthen length; a null setting or an entry not
                // found keeps the old value.
                Base.MinimalNoggingCutLength =
                    _allParameters.FindParameter("ruleMinimalNoggingCutLength")
                        .GetLenghtValueDoubleFromDoubleOfFractional(doc, Base.MinimalNoggingCutLength!.Value);
            }
            catch
            {
            }
            Base.MinimalPlateLength =
                _allParameters.UpdateDoubleLength("MinimalPlateLength", doc, Base.MinimalPlateLength);
            Base.MinimalStudCutLength =
                _allParameters.UpdateDoubleLength("MinimalStudCutLength", doc, Base.MinimalStudCutLength!.Value);
            Base.SplitNoggingAtStud = _allParameters.UpdateBoolean("SplitNoggingAtStud", Base.SplitNoggingAtStud);
            Base.MaximumNoggingCutLength =
                _allParameters.UpdateDoubleLength("MaximumNoggingCutLength", doc,
                    Base.MaximumNoggingCutLength!.Value);
            Base.MinimalStudCutLength =
                _allParameters.UpdateDoubleLength("MinimalStudCutLength", doc, Base.MinimalStudCutLength!.Value);
            Base.CutBeams = UpdateBoolean("CutBeams_StudsRule", Base.CutBeams);
            Base.CutNonSteepedRidges = UpdateBoolean("CutNonSteepedRidges", Base.CutNonSteepedRidges);
            Base.CutPartHostWithFrameElements =
                UpdateBoolean("cutPartHostWithFrameElementsRule", Base.CutPartHostWithFrameElements);
            Base.CutNoggingsWithOpenings = UpdateBoolean("ruleCutNoggingsWithOpenings", Base.CutNoggingsWithOpenings);

            Base.CutOnlyWithSameFrameBeams =
                UpdateBoolean("CutOnlyWithSameFrameBeamsRule", Base.CutOnlyWithSameFrameBeams);
            Base.FrameLayersByCurrentLayerProfile = UpdateBoolean("frameLayersByCurrentLayerProfile",
                Base.FrameLayersByCurrentLayerProfile);
            // Saved after FrameLayersByCurrentLayerProfile, but neither value is checked against
            // the other here; the lock between them lives only in PropertyChangedMy.
            Base.RotatePlateByHostFace =
                _allParameters.UpdateEnum<TopBottomPlateOnFacePlaneRotation>("RotatePlateByHostFace",
                    Base.RotatePlateByHostFace);

            Base.UseAdditionalFormulasRoof =
                _allParameters.UpdateBoolean("UseAdditionalFormulasRoof", Base.UseAdditionalFormulasRoof);

            try
            {
                // Enum.Parse throws on a name that is not a member or on a null string, and an
                // entry not found makes GetValueString throw; in each case the catch keeps the
                // current value.
                Base.ElementIntersectsBboxResolveType = (ElementIntersectsBoundingBoxResolveType) Enum.Parse(
                    typeof (ElementIntersectsBoundingBoxResolveType),
                    _allParameters.FindParameter("elIntersectsBboxResolveType").GetValueString());
            }
            catch
            {
            }

            try
            {
                // Same parse-or-keep pattern for the right-side rotate type.
                Base.RIGHT_SIDE_ROTATE_TYPE = (RightSideRotateType) Enum.Parse(typeof (RightSideRotateType),
                    _allParameters.FindParameter("RotateType").GetValueString());
            }
            catch
            {
            }

            Base.WriteLeftRightToRightSideRotateType =
                UpdateBoolean("ruleWriteLeftRightToRightSideRotateType", Base.WriteLeftRightToRightSideRotateType);
            Base.WriteLeftRightParametersToFrameEndStuds = UpdateBoolean("WriteLeftRightParametersToFrameEndStuds",
                Base.WriteLeftRightParametersToFrameEndStuds);
            try
            {
                // Same parse-or-keep pattern for the bottom plate rotate type.
                Base.BottomPlateRotateType = (RightSideRotateType) Enum.Parse(typeof (RightSideRotateType),
                    _allParameters.FindParameter("bottomPlateRotateType").GetValueString());
            }
            catch
            {
            }

            Base.CutTopBottomPlates = UpdateBoolean("CutTopBottomPlates_StudsRule", Base.CutTopBottomPlates);
            Base.ConnectHeadersToInternalKingStuds = UpdateBoolean("ruleConnectHeadersToInternalKingStuds",
                Base.ConnectHeadersToInternalKingStuds);
            Base.ConnectTopSupportHeadersToInternalKingStuds = UpdateBoolean(
                "ruleConnectTopSupportHeadersToInternalKingStuds", Base.ConnectTopSupportHeadersToInternalKingStuds);
            Base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth = UpdateBoolean(
                "SelectTopSupportConfigurationByCombinedJoinedOpeningWidth",
                Base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth);
            Base.SeparateJoinedOpeningsFmModules =
                UpdateBoolean("SeparateJoinedOpeningsFmModules", Base.SeparateJoinedOpeningsFmModules);

            Base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = UpdateBoolean(
                "SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth",
                Base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);
            Base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth = UpdateBoolean(
                "SelectHeaderConfigurationByCombinedJoinedOpeningWidth",
                Base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth);
            Base.AllowBraceAnOpeningIntersection =
                UpdateBoolean("AllowBraceAnOpeningIntersection", Base.AllowBraceAnOpeningIntersection);
            Base.ReintersectStudsWithPlatesSolids =
                UpdateBoolean("ReintersectStudsWithPlatesSolids", Base.ReintersectStudsWithPlatesSolids);
            Base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = UpdateBoolean(
                "TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound",
                Base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);
            Base.ConnectLongNoggingToInternalOpeningElement = UpdateBoolean(
                "ruleConnectLongNoggingToInternalOpeningElement", Base.ConnectLongNoggingToInternalOpeningElement);

            // Miter and join settings are saved by name whether or not their entries are visible
            // or read-only.
            Base.MitterTopBottomPlates = UpdateBoolean("ruleMitterTopBottomPlates", Base.MitterTopBottomPlates);
            Base.ApplyMitterOffToWallToolMitterTopBottomPlates = UpdateBoolean(
                "applyMitterOffToWallToolMitterTopBottomPlates", Base.ApplyMitterOffToWallToolMitterTopBottomPlates);
            Base.DoNotMiterPlatesIfNoBeams =
                UpdateBoolean("DoNotMiterPlatesIfNoBeams", Base.DoNotMiterPlatesIfNoBeams);
            Base.CalculateDL = UpdateBoolean("ruleCalculateDL", Base.CalculateDL);
            Base.MitterSideStudPlates = UpdateBoolean("ruleMitterSideStudPlates", Base.MitterSideStudPlates);
            Base.MiterNoggingEndsConnectedToFrameSide = UpdateBoolean("MiterNoggingEndsConnectedToFrameSide",
                Base.MiterNoggingEndsConnectedToFrameSide);
            Base.SpecialMiterPerpendicularPlates = UpdateBoolean("SpecialMiterPerpendicularPlates",
                Base.SpecialMiterPerpendicularPlates);

            Base.DissallowJoins = UpdateBoolean("ruleDisallowJoins", Base.DissallowJoins);
            Base.CopyParametersFromHost =
                UpdateBoolean("CopyParametersFromHost", Base.CopyParametersFromHost);
            Base.CopyParametersFromAlignedElements = UpdateBoolean("CopyParametersFromAlignedElements",
                Base.CopyParametersFromAlignedElements);
            Base.ReactIfFrameHostTopIsAttachedExteriorWall = UpdateBoolean(
                "ReactIfFrameHostTopIsAttachedExteriorWall", Base.ReactIfFrameHostTopIsAttachedExteriorWall);
            Base.ReactIfFrameHostTopIsAttachedInteriorWall = UpdateBoolean(
                "ReactIfFrameHostTopIsAttachedInteriorWall", Base.ReactIfFrameHostTopIsAttachedInteriorWall);
            Base.ReactIfFrameHostBottomIsAttachedExteriorWall = UpdateBoolean(
                "ReactIfFrameHostBottomIsAttachedExteriorWall",
                Base.ReactIfFrameHostBottomIsAttachedExteriorWall);
            Base.ReactIfFrameHostBottomIsAttachedInteriorWall = UpdateBoolean(
                "ReactIfFrameHostBottomIsAttachedInteriorWall",
                Base.ReactIfFrameHostBottomIsAttachedInteriorWall);
            // Both cripple alignment flags are saved as shown; edits through PropertyChangedMy
            // never leave both true.
            Base.AutoAllignCripplesWithStuds =
                UpdateBoolean("AutoAllignCripplesWithStudsRule", Base.AutoAllignCripplesWithStuds);
            Base.AutoAllignCriplesWithNearestLeftStud = UpdateBoolean("AutoAllignCripplesWithNearestStudsRule",
                Base.AutoAllignCriplesWithNearestLeftStud);
            Base.AllowFirstLastSpacingBiggerThenStudSpacing = UpdateBoolean("AllowFirstLastSpacingBiggerThenStudSpacing",
                Base.AllowFirstLastSpacingBiggerThenStudSpacing);
            Base.VJoinPanelsLengthenLShorthenF = UpdateBoolean("makeVJoinPanelsLengthenLShortherFreeRule",
                Base.VJoinPanelsLengthenLShorthenF);
            Base.RecalculateFirstLastStudSpacing = UpdateBoolean("AutoRecalculateFirstLastStudSpacingRule",
                Base.RecalculateFirstLastStudSpacing);
            Base.AllignWithMainFrame =
                UpdateBoolean("allignWithMainFrameRule", Base.AllignWithMainFrame);
            Base.AlignWithMainFramePhysicalElements = UpdateBoolean("AlignWithMainFramePhysicalElements",
                Base.AlignWithMainFramePhysicalElements);
            Base.AlignWithMainFramePhysicalElementsCopyParameters = UpdateBoolean(
                "AlignWithMainFramePhysicalElementsCopyParameters",
                Base.AlignWithMainFramePhysicalElementsCopyParameters);
            Base.AlignWithMainFramePhysicalElementsSkipStartStuds = UpdateBoolean(
                "AlignWithMainFramePhysicalElementsSkipStartStuds",
                Base.AlignWithMainFramePhysicalElementsSkipStartStuds);
            Base.MinimumStudCrippleDistanceFromOpeningEdge = UpdateDouble(
                "MinimumStudCrippleDistanceFromOpeningEdge", doc, Base.MinimumStudCrippleDistanceFromOpeningEdge);
            Base.MinimumDistanceOnInternalCornerSideFromMostExternalPart =
                UpdateDouble("MinimumDistanceOnInternalCornerSideFromMostExternalPart", doc,
                    Base.MinimumDistanceOnInternalCornerSideFromMostExternalPart);
            Base.CreateNewStudIfMovedByDistanceFromOpeningEdge = UpdateBoolean(
                "CreateNewStudIfMovedByDistanceFromOpeningEdge",
                Base.CreateNewStudIfMovedByDistanceFromOpeningEdge);
            Base.CreateNewStudForMostExternalPartOnExternalCorner = UpdateBoolean(
                "CreateNewStudForMostExternalPartOnExternalCorner",
                Base.CreateNewStudForMostExternalPartOnExternalCorner);
            Base.InverseTopBottomPlateCut = UpdateBoolean("inverseTopBottomPlateCut", Base.InverseTopBottomPlateCut);
            // Nogging limit values go to the nested NoggingToPlateLimits object, which is
            // dereferenced directly, as it was during the build.
            Base.NoggingToPlateLimits.MeasureDistanceBetweenAxis = UpdateBoolean("MeasureDistanceBetweenAxis",
                Base.NoggingToPlateLimits.MeasureDistanceBetweenAxis);
            Base.NoggingToPlateLimits.MinimalDistance = UpdateDouble("MinimalDistance", doc,
                Base.NoggingToPlateLimits.MinimalDistance);
        }

        /// <summary>
        /// Returns the entry's boolean when the name is found, otherwise the given fallback; used
        /// for non-nullable settings.
        /// </summary>
        private bool UpdateBoolean(string name, bool defaultValue)
        {
            var pa = _allParameters.FindParameter(name);
            if (pa != null)
                return pa.GetValueBoolean();
            return defaultValue;
        }

        /// <summary>
        /// Nullable overload: a found entry always yields true or false, so a null setting becomes
        /// a value once its entry exists; only an entry not found keeps null.
        /// </summary>
        private bool? UpdateBoolean(string name, bool? defaultValue)
        {
            var pa = _allParameters.FindParameter(name);
            if (pa != null)
                return pa.GetValueBoolean();
            return defaultValue;
        }

        /// <summary>
        /// Converts the entry's length value with the current value passed as the second argument;
        /// returns that value unchanged when the name is not found.
        /// </summary>
        private double UpdateDouble(string name, Document doc, double defaultValue)
        {
            var pa = _allParameters.FindParameter(name);
            if (pa != null)
                return pa.GetLenghtValueDoubleFromDoubleOfFractional(doc, defaultValue);
            return defaultValue;
        }

        /// <summary>
        /// When the setting is null but the entry exists, 0 is passed in its place; for example a
        /// null setting with an entry present is converted with 0 as the second argument, while an
        /// entry not found returns null.
        /// </summary>
        private double? UpdateDouble(string name, Document doc, double? defaultValue)
        {
            var pa = _allParameters.FindParameter(name);
            if (pa != null)
            {
                if (defaultValue.HasValue)
                    return pa.GetLenghtValueDoubleFromDoubleOfFractional(doc, defaultValue.Value);
                return pa.GetLenghtValueDoubleFromDoubleOfFractional(doc, 0);
            }
            return defaultValue;
        }

        /// <summary>
        /// Handles change notifications: only a RuleParameterExtended sender is processed, and
        /// other senders are neither handled nor forwarded. Each branch matches the sender's Name
        /// and adjusts dependent entries in _allParameters, then the change is passed on to
        /// PropertyChangedHandler if one is set.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var changedParameter = sender as RuleParameterExtended;
            if (changedParameter != null)
            {
                // RotatePlateByHostFace is editable only while layers are framed by the current
                // layer profile; turning that off locks it.
                if (changedParameter.Name == "frameLayersByCurrentLayerProfile")
                {
                    _allParameters.SetReadOnlyForParameter("RotatePlateByHostFace", !changedParameter.GetValueBoolean());
                }

                // Turning cripple alignment on clears the nearest-stud option if it is set; then
                // the four distance and new-stud entries become read-only whenever alignment is
                // off and editable when it is on.
                if (changedParameter.Name == "AutoAllignCripplesWithStudsRule")
                {
                    if (changedParameter.GetValueBoolean())
                    {
                        var an =
                            _allParameters.FirstOrDefault(x => x.Name == "AutoAllignCripplesWithNearestStudsRule");
                        if (an != null)
                        {
                            if (an.GetValueBoolean())
                            {
                                // Written as the string False, the same format Convert.ToString
                                // produced when the entry was built.
                                an.ValueString = false.ToString();
                            }
                        }
                    }

                    _allParameters.SetReadOnlyForParameter("MinimumStudCrippleDistanceFromOpeningEdge",
                        !changedParameter.GetValueBoolean());
                    _allParameters.SetReadOnlyForParameter("CreateNewStudIfMovedByDistanceFromOpeningEdge",
                        !changedParameter.GetValueBoolean());
                    _allParameters.SetReadOnlyForParameter("CreateNewStudForMostExternalPartOnExternalCorner",
                        !changedParameter.GetValueBoolean());
                    _allParameters.SetReadOnlyForParameter("MinimumDistanceOnInternalCornerSideFromMostExternalPart",
                        !changedParameter.GetValueBoolean());
                }

                // Mirror of the rule above: only a true value clears the partner, and a false
                // value never touches the other option.
                if (changedParameter.Name == "AutoAllignCripplesWithNearestStudsRule")
                {
                    if (changedParameter.GetValueBoolean())
                    {
                        var an = _allParameters.FirstOrDefault(x => x.Name == "AutoAllignCripplesWithStudsRule");
                        if (an != null)
                        {
                            if (an.GetValueBoolean())
                            {
                                an.ValueString = false.ToString();
                            }
                        }
                    }
                }

                // Physical element alignment is editable only while main frame alignment is on;
                // its two sub-options are governed only by the next rule.
                if (changedParameter.Name == "allignWithMainFrameRule")
                {
                    _allParameters.SetReadOnlyForParameter("AlignWithMainFramePhysicalElements",
                        !changedParameter.GetValueBoolean());
                }

                if (changedParameter.Name == "AlignWithMainFramePhysicalElements")
                {
                    _allParameters.SetReadOnlyForParameter("AlignWithMainFramePhysicalElementsCopyParameters",
                        !changedParameter.GetValueBoolean());
                    _allParameters.SetReadOnlyForParameter("AlignWithMainFramePhysicalElementsSkipStartStuds",
                        !changedParameter.GetValueBoolean());
                }

                // With the new algorithm on, Z-justification is forced to Origin and locked;
                // turning it off only unlocks the entry and leaves the last value in place.
                // Failures here are swallowed so forwarding still happens.
                if (changedParameter.Name == "enableFormulasForWood")
                {
                    try
                    {
                        var pa = _allParameters.FindParameter("rpZJustification");
                        if (changedParameter.GetValueBoolean() && pa != null)
                        {
                            pa.ValueString = Enum.GetName(typeof (BeamZJustification), BeamZJustification.Origin);
                        }

                        _allParameters.SetReadOnlyForParameter("rpZJustification", changedParameter.GetValueBoolean());
                    }
                    catch
                    {
                    }
                }

                // Forwards to the public handler field, not to the PropertyChanged event.
                if (PropertyChangedHandler != null) PropertyChangedHandler(sender, e);
            }
        }

        //Interface
        public string GroupName
        {
            // Returns a localized caption each time; the setter discards its value, so the name
            // cannot be overridden.
            get { return Localization.GetString("globalCaptionModifyConfigurationSettings", "Modify Configuration Settings"); }
            set { ;}
        }

        /// <summary>
        /// Excluded from XML and mirrors GroupName; writes are ignored.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get { return GroupName; }
            set { ;}
        }

        public string DisplayName { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Receives every change handled by PropertyChangedMy; excluded from XML serialization.
        /// </summary>
        [XmlIgnore] public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Starts as INVALID until a caller assigns a stud type.
        /// </summary>
        private StudType _studsType = StudType.INVALID;

        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        /// <summary>
        /// Sets a fixed set of entries to one visibility, the opposite of ruleDisallowJoins's
        /// current one, so each call flips the set together. Steel tools and siding configurations
        /// add the new algorithm group, siding also the formulas switch, and the roof state the
        /// additional formulas entry. Any failure is swallowed.
        /// </summary>
        internal void ShowHideSettings()
        {
            try
            {
                var showOrHide = GetShowOrHide();
                SetVisibility("ruleDisallowJoins", showOrHide);
                SetVisibility("ruleCalculateDL", showOrHide);
                SetVisibility("instanceCutGroup_Rule", showOrHide);
                SetVisibility("TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound", showOrHide);
                SetVisibility("ruleSpecialStudNumbering", showOrHide);
                SetVisibility("ruleNumberTopBottomPlates", showOrHide);
                SetVisibility("ruleMitterSideStudPlates", showOrHide);
                SetVisibility("MiterNoggingEndsConnectedToFrameSide", showOrHide);

                if (GLOBAL_STATE.IsSteelTool())
                {
                    SetVisibility("instanceNewAlgorithmFamingGroup", showOrHide);
                }

                // A steel tool with a siding configuration sets the new algorithm group twice to
                // the same value, with no extra effect.
                if (ConfigurationTypeUtils.IsSidingConfiguration(_ct))
                {
                    SetVisibility("instanceNewAlgorithmFamingGroup", showOrHide);
                    SetVisibility("enableFormulasForWood", showOrHide);
                }

                if (GLOBAL_STATE.IsRoof())
                {
                    SetVisibility("UseAdditionalFormulasRoof", showOrHide);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When ruleDisallowJoins is not found the result is true; for example after a build that
        /// added no entries, the call shows nothing because no names are found either.
        /// </summary>
        bool GetShowOrHide()
        {
            var showOrHide = false;
            var rp = _allParameters.FirstOrDefault(x => x.Name == "ruleDisallowJoins");
            if (rp != null)
            {
                showOrHide = !rp.IsVisible;
            }
            else
            {
                showOrHide = true;
            }

            return showOrHide;
        }

        /// <summary>
        /// Searches _allParameters first, then the group list; does nothing when the name is in
        /// neither or the lookup throws.
        /// </summary>
        void SetVisibility(string name, bool showOrHide)
        {
            try
            {
                var rp = _allParameters.FindParameter(name);
                if (rp == null)
                {
                    rp = _instanceRuleParameters.FindParameter(name);
                }

                if (rp != null)
                {
                    rp.IsVisible = showOrHide;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null-checks the frame info and its tool settings before delegating the compatibility
        /// check to those settings; any exception is swallowed, so callers get no signal of
        /// failure.
        /// </summary>
        internal static void CheckAndFixToolSettingsCompatability(CommonFrameInfo commonFrameInfo)
        {
            try
            {
                if (commonFrameInfo != null)
                {
                    if (commonFrameInfo.ToolsSettings != null)
                    {
                        commonFrameInfo.ToolsSettings.CheckAndFixToolSettingsCompatability();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
