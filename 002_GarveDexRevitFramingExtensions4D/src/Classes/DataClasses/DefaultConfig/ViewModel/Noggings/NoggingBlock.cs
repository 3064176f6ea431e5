/*
 * View model for one nogging block tab. It passes a NoggingBlock's connection to the custom-join
 * base view model and gathers rule parameters from whichever optional sub view models it was
 * given: nogging info, cut opening, horizontal additional element, or old vertical free nogging.
 * CreateRuleParameters must run first: it builds the combined RuleParameters list, moves key
 * settings to the top and subscribes PropertyChangedMy. UpdateFromRuleParameters then reads edited
 * values back into the sub view models and into the NoggingInfoVM's _base1 settings.
 * PropertyChangedMy forwards each change and applies the insert-noggings and siding rules.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Repository;
using GarveDex.Revit.FramingDimensioning;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.EventsHandlers;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

/// <summary>
/// NoggingBlockVm's constructor reads Block, so a NoggingBlockVm cannot be built from a null
/// NoggingBlock.
/// </summary>
public class NoggingBlock
{
    public CustomConnectionBase Block { get; set; }

    public NoggingBlock()
    {

    }
}

public class NoggingBlockVm : CustomJoinVmBase
{
    /// <summary>
    /// Nogging settings for current block opening instance
    /// </summary>
    public NoggingSettings? NoggingSettings;

    private readonly NoggingBlock _block;
    private readonly NoggingInfoVM? _otherSettingsVm;
    private TypeOfNogging _typeOfNogging;
    private readonly ConfigurationType _ct;
    private readonly CutOpeningsInfoVM? _cutOpeningVm;
    private readonly HorAdditionalElementVM? _horAdditionalVm;
    private VerticalFreeNogingInfoVM? _oldVertFreeVm;

    /// <summary>
    /// Stored in NoggingSettings when present, otherwise in the base DisplayName. Reading falls
    /// back to DisplayName when NoggingSettings or its Name is null.
    /// </summary>
    public string Name
    {
        get => NoggingSettings?.Name ?? DisplayName;
        set
        {
            if(NoggingSettings != null) NoggingSettings.Name = value;
            else base.DisplayName = value;
            OnPropertyChanged();
        }
    }

    private CustomTabControlHeaderColor _customTabHeaderColor = CustomTabControlHeaderColor.Blue;
    [XmlIgnore]
    public CustomTabControlHeaderColor CustomTabHeaderColor
    {
        // Green whenever insertNoggings_Rule is true, whatever colour is stored. PropertyChangedMy
        // raises a change for this property when that rule changes.
        get
        {
            if(RuleParameters?.FindParameter("insertNoggings_Rule").GetValueBoolean() == true)
                return CustomTabControlHeaderColor.Green;

            return _customTabHeaderColor;
        }

        set
        {
            _customTabHeaderColor = value;
            OnPropertyChanged();
        }
    }

    public override string DisplayName
    {
        get => base.DisplayName;
        set
        {
            // Name falls back to DisplayName, so when Name is empty the new value is also written
            // to Name, or into NoggingSettings when present, keeping both in step on the first
            // assignment.
            if(string.IsNullOrWhiteSpace(Name)) Name = value;
            base.DisplayName = value;
        }
    }

    /// <summary>
    /// The block's connection goes to the base with fixed options: StandardOpening and
    /// WallJoinType.F.
    /// </summary>
    public NoggingBlockVm(NoggingSettings noggingSettings, NoggingInfoVM otherSettingsVm, NoggingBlock block,
        bool extendEndsEnabed, StudType studType, ConfigurationType ct,
        bool isInstanceConfiguration, TypesFilter typesFilter, Document doc,
        TypeOfNogging typeOfNogging,
        IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate, CutOpeningsInfoVM cutOpeningVm = null,
        HorAdditionalElementVM? horAdditionalVm = null, VerticalFreeNogingInfoVM? oldVertFreeVm = null)
        : base(block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, elementBelongsPredicate, FrameOpeningType.StandardOpening, WallJoinType.F, false)
    {
        _ct = ct;
        _oldVertFreeVm = oldVertFreeVm;
        NoggingSettings = noggingSettings;
        _horAdditionalVm = horAdditionalVm;
        _cutOpeningVm = cutOpeningVm;
        _typeOfNogging = typeOfNogging;
        _block = block;
        _otherSettingsVm = otherSettingsVm;
        GroupName = "NoggingBlock";
        TAG = "Nogging";

        if(typeOfNogging == TypeOfNogging.VerticalNogging) TAG = "VerticalNogging";
    }

    public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct,
        StructuralMaterialType mt)
    {
        // RuleParameters is rebuilt from scratch on every call.
        RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        // Visible only for roofs, and added only when a NoggingInfoVM exists and the stud type is
        // not VerticalNoggingStud.
        RuleParameterExtended ruleExternalInternal = new RuleParameterExtended
        {
            Name = "ExternalInternalType",
            Caption = FramingLocalizationUtils.GetString("globalCaptionExternalInternalIs"),
            IsVisible = GLOBAL_STATE.IsRoof()
        };

        ruleExternalInternal.SetHelpKey(null);
        {
            if(_otherSettingsVm != null && StudsType != StudType.VerticalNoggingStud)
            {
                // Offers every ExternalInternalType except ObsoleteOldNoggings, keyed by member
                // name; the current value is also set by name.
                foreach(ExternalInternalType e in Enum.GetValues(typeof(ExternalInternalType)))
                    if(e != ExternalInternalType.ObsoleteOldNoggings)
                        ruleExternalInternal.AddKeyValue(Enum.GetName(typeof(ExternalInternalType), e),
                            MultilangEnumerationConv.GetMultilanguageString(e), string.Empty);
                ruleExternalInternal.ValueString = Enum.GetName(typeof(ExternalInternalType), _otherSettingsVm._base1.ExternalInternalType);
                ruleExternalInternal.SetDataType(typeof(string));
                RuleParameters.Add(ruleExternalInternal);
            }

            if(_otherSettingsVm != null && StudTypeUtilities.IsHorizontalNogging(StudsType))
            {
                RuleParameterExtended parameterSplitNoggings = RuleParameterExtended.CreateBooleanParameter(
                    "ThisElementsSplitsOtherNoggings",
                    FramingLocalizationUtils.GetString("labelThisElementsSplitsOtherNoggings"),
                    _otherSettingsVm._base1.ThisElementsSplitsOtherNoggings);
                parameterSplitNoggings.SetHelpKey("ThisElementsSplitsOtherNoggings_");
                RuleParameters.Add(parameterSplitNoggings);
            }

            if(_otherSettingsVm != null && StudTypeUtilities.IsVerticalNoggingSingle(StudsType))
            {
                RuleParameterExtended parameterSplitNoggings = RuleParameterExtended.CreateBooleanParameter(
                    "OtherElementsSplitsThisNogging",
                    FramingLocalizationUtils.GetString("labelOtherElementsSplitsThisNogging"),
                    _otherSettingsVm._base1.OtherElementsSplitsThisNogging);
                parameterSplitNoggings.SetHelpKey(null);
                RuleParameters.Add(parameterSplitNoggings);
            }

            if(_otherSettingsVm != null)
            {
                // The help key carries the stud type as a suffix, so each stud type gets its own
                // help entry.
                var squareSidingRp = RuleParameterExtended.CreateBooleanParameter(
                    "ActAsSiding",
                    FramingLocalizationUtils.GetString("globalCaptionFrameBnbPlaceAsSiding"),
                    _otherSettingsVm._base1.ActAsSiding, !ConfigurationTypeUtils.IsSidingConfiguration(ct));
                squareSidingRp.SetHelpKey("ActAsSiding_" + StudsType.ToString());

                RuleParameters.Add(squareSidingRp);
            }

            // Runs before the NoggingInfoVM block below, so customJoinRuleParameter already exists
            // when that block looks it up.
            CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
        }

        if(_otherSettingsVm != null)
        {
            SetViewTagName(_typeOfNogging.ToString());
            
            // The NoggingInfoVM gets the custom join parameter before building its own parameters,
            // which are appended after those built here.
            var customConn = RuleParameters.FindParameter("customJoinRuleParameter");
            _otherSettingsVm.RpCustomJoin = customConn;
            _otherSettingsVm.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt, true);
            RuleParameters.AddRange(_otherSettingsVm.RuleParameters);
        }

        if(_cutOpeningVm != null)
        {
            _cutOpeningVm.CreateRuleParameters(doc, beamCache, mt);
            RuleParameters.AddRange(_cutOpeningVm.RuleParameters);
        }

        if(_horAdditionalVm != null)
        {
            _horAdditionalVm.CreateRuleParameters(doc, beamCache, mt);
            RuleParameters.AddRange(_horAdditionalVm.RuleParameters);
        }

        if(_oldVertFreeVm != null)
        {
            _oldVertFreeVm.CreateRuleParameters(doc, string.Empty, beamCache, ct, mt, true);
            RuleParameters.AddRange(_oldVertFreeVm.RuleParameters);
        }

        // Runs after every sub view model has appended its parameters, so their settings can be
        // reordered too.
        MoveInsertNoggingsSettingToTop();

        // Subscribes PropertyChangedMy to the parameter collection. With weak events on, the
        // handler is wrapped as a weak handler, and the given lambda detaches it from
        // _ruleParameters.
        if(GLOBAL_SETTINGS.USE_WEAK_EVENTS)
        {
            _ruleParameters.SetPropertyChangedEventHandler(
                new PropertyChangedEventHandler(PropertyChangedMy)
                    .MakeWeakSpecial(
                        h => { _ruleParameters.PropertyChanged -= h; }));
        }
        else
        {
            _ruleParameters.SetPropertyChangedEventHandler(
                new PropertyChangedEventHandler(PropertyChangedMy));
        }

    }

    /// <summary>
    /// Each call inserts at index 0, so the final order is the reverse of the calls. In the else
    /// branch the list starts with Description, insertNoggings_Rule, ruleFrameHostStructuralFilter,
    /// BayType, ruleUseShortNoggings. A name moved twice, such as ruleFrameHostStructuralFilter,
    /// keeps the place of its later move.
    /// </summary>
    private void MoveInsertNoggingsSettingToTop()
    {
        if(_oldVertFreeVm != null)
        {
            MoveSettingToTop("verticalNoggingIntersectsStudResolveType");
            MoveSettingToTop("SillHeaderSplitsNoggingsOnEndPoints");     
            MoveSettingToTop("ruleUseShortNoggings");                    

            MoveSettingToTop("BayType");
            MoveSettingToTop("ruleFrameHostStructuralFilter");
            MoveSettingToTop("alignWithProjectBasePoint");               

            MoveSettingToTop("insertNoggings_Rule");
        }
        else
        {
            MoveSettingToTop("ruleUseLastRow");
            MoveSettingToTop("alignWithProjectBasePoint");


            MoveSettingToTop("verticalNoggingIntersectsStudResolveType");

            MoveSettingToTop("ruleFrameHostStructuralFilter");
            MoveSettingToTop("ruleFrameHostJoinTypeFilter");

            // These four are moved only when a cut-opening sub view model is present.
            if(_cutOpeningVm != null)
            {
                MoveSettingToTop("cutBracing_Rule");
                MoveSettingToTop("rotateBySlope");
                MoveSettingToTop("ruleCrossTopToStud");
                MoveSettingToTop("ruleCrossDiagonalCripple");
            }

            MoveSettingToTop("ruleDiagonalNoggingPlacementType");

            MoveSettingToTop("ruleUseShortNoggings");

            MoveSettingToTop("BayType");
            MoveSettingToTop("ruleFrameHostStructuralFilter");

            MoveSettingToTop("insertNoggings_Rule");
            MoveSettingToTop("Description");
        }
    }

    /// <summary>
    /// A name that is not found is skipped and any exception is swallowed, so reordering cannot
    /// stop parameter creation.
    /// </summary>
    private void MoveSettingToTop(string name)
    {
        try
        {
            var rp = RuleParameters.FindParameter(name);
            if(rp != null)
            {
                RuleParameters.Remove(rp);
                RuleParameters.Insert(0, rp);
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Forces the connection type to T and always builds the custom join parameters editable,
    /// whatever isReadOnly is.
    /// </summary>
    public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
    {
        _connectionType = WallJoinType.T;
        base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
    }

    /// <summary>
    /// Read parameter values to properties.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc)
    {
        // Sub view models read their own parameters first, then the custom join, then the four
        // NoggingInfoVM settings owned here.
        _otherSettingsVm?.UpdateFromRuleParameters(doc);
        _cutOpeningVm?.UpdateFromRuleParameters(doc);
        _horAdditionalVm?.UpdateFromRuleParameters(doc);
        _oldVertFreeVm?.UpdateFromRuleParameters(doc, false);

        UpdateCustomJoinParameters();

        if(_otherSettingsVm != null)
        {
            // Each setting is read in its own try, so a failure leaves that value as it was
            // without skipping the rest. Some of these parameters are added only for certain stud
            // types, and the current value is passed in as the fallback.
            try
            {
                _otherSettingsVm._base1.ExternalInternalType =
                    RuleParameters.UpdateEnum("ExternalInternalType", _otherSettingsVm._base1.ExternalInternalType);
            }
            catch
            {
            }

            try
            {
                _otherSettingsVm._base1.ThisElementsSplitsOtherNoggings =
                    RuleParameters.UpdateBoolean("ThisElementsSplitsOtherNoggings",
                        _otherSettingsVm._base1.ThisElementsSplitsOtherNoggings);
            }
            catch
            {
            }

            try
            {
                _otherSettingsVm._base1.OtherElementsSplitsThisNogging =
                    RuleParameters.UpdateBoolean("OtherElementsSplitsThisNogging",
                        _otherSettingsVm._base1.OtherElementsSplitsThisNogging);
            }
            catch
            {
            }

            try
            {
                _otherSettingsVm._base1.ActAsSiding =
                    RuleParameters.UpdateBoolean("ActAsSiding",
                        _otherSettingsVm._base1.ActAsSiding);
            }
            catch
            {
            }
        }
    }

    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
        // Every change goes to all present sub view models before this view model's own rules run.
        _otherSettingsVm?.PropertyChangedMy(sender, e);
        _cutOpeningVm?.PropertyChangedMy(sender, e);
        _horAdditionalVm?.PropertyChangedMy(sender, e);
        _oldVertFreeVm?.PropertyChangedMy(sender, e);

        if(sender is RuleParameterExtended rp)
        {
            if(rp.Name == "insertNoggings_Rule")
            {
                // Turning insertNoggings_Rule off makes this block's own parameters read-only and
                // turning it on unlocks them. Some of the named parameters may not exist for this
                // stud type.
                bool isReadOnly = !rp.GetValueBoolean();
                RuleParameters.SetReadOnlyForParameter("customJoinRuleParameter", isReadOnly);

                RuleParameters.SetReadOnlyForParameter("ExternalInternalType", isReadOnly);
                RuleParameters.SetReadOnlyForParameter("ThisElementsSplitsOtherNoggings", isReadOnly);
                RuleParameters.SetReadOnlyForParameter("OtherElementsSplitsThisNogging", isReadOnly);

                RuleParameters.SetReadOnlyForParameter("ActAsSiding", isReadOnly);

                OnPropertyChanged(nameof(CustomTabHeaderColor));
            }

            if(rp.Name == "ActAsSiding")
            {
                // ReSharper disable once PossibleNullReferenceException
                if(!ConfigurationTypeUtils.IsSidingConfiguration(_ct))
                {
                    RuleParameters.SetVisibilityForParameter("ruleUseLastRow", rp.GetValueBoolean());
                    if(rp.GetValueBoolean())
                        RuleParameters.SetValueStringForParameter("ruleUseLastRow", true.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Only a block with a NoggingInfoVM and none of the other three sub view models gets a Roman
    /// numeral. If any of those three is present, the result is an empty string.
    /// </summary>
    public string GetIndexString()
    {
        if(_cutOpeningVm != null)
            return string.Empty;
        if(_horAdditionalVm != null)
            return string.Empty;
        if(_oldVertFreeVm != null)
            return string.Empty;
        if(_otherSettingsVm != null)
            return NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(_otherSettingsVm.Index);

        return string.Empty;
    }

    /// <summary>
    /// Stores the index on the NoggingInfoVM and then resets the insert rule's caption from
    /// GetInsertNoggingsCaption. Any exception in that step is ignored, and the index stays set.
    /// </summary>
    public void SetIndex(int index)
    {
        if(_otherSettingsVm != null)
        {
            _otherSettingsVm.Index = index;
            try
            {
                _otherSettingsVm.RuleParameters.FindParameter("insertNoggings_Rule").Caption =
                    _otherSettingsVm.GetInsertNoggingsCaption();
            }
            catch
            {
                // do nothing
            }
        }
    }
}
