/*
 * Holds the settings for vertical free noggings and shows them as an editable list of rule
 * parameters. VerticalFreeNogingInfo stores the frame source that noggings are added by, the fetch
 * settings that pick which vertical members noggings align with, and a nullable split flag that is
 * filled in from the frame source the first time it is read. VerticalFreeNogingInfoVM builds named
 * rules from that info in CreateRuleParameters and sets their read-only states.
 * UpdateFromRuleParameters writes the edited values back into the same info object, finding each
 * rule by its name. The names used when rules are created, read back and made read-only must stay
 * identical, or values silently fall back.
 */
using System;
using Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB.Structure;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

/// <summary>
/// Adds nothing to its base type beyond a public parameterless constructor.
/// </summary>
public class VerticalFreeNogingSettings : GarveDex.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings.FetchVerticalLinesAndBeamsSettings
{
	public VerticalFreeNogingSettings() { }
}
public class VerticalFreeNogingInfo : GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings.NoggingInfo
{
    /// <summary>
    /// Null means no value has been set yet; the getter then fills it from AddByFrame.
    /// </summary>
    private bool? _sillHeaderSplitsNoggingsOnEndPoints;

    public FrameSource AddByFrame { get; set; }

    /// <summary>
    /// Each instance starts from the default fetch settings; the copy constructor that takes a
    /// VerticalFreeNogingInfo replaces them with the source's settings.
    /// </summary>
    public FetchVerticalLinesAndBeamsSettings Settings = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();


    public VerticalFreeNogingInfo()
        : base() { }

    /// <summary>
    /// Sill Header Splits Noggings On End Points
    /// </summary>
    public bool? SillHeaderSplitsNoggingsOnEndPoints
    {
        get
        {
            //when user never changed the option, the default value
            //will be AddByFrame=CurrentFrame
            if (!_sillHeaderSplitsNoggingsOnEndPoints.HasValue)
            {
                // For example, AddByFrame == CurrentFrame gives true, and any other source gives
                // false. The result is stored, so later changes to AddByFrame no longer change the
                // flag.
                _sillHeaderSplitsNoggingsOnEndPoints = AddByFrame == FrameSource.CurrentFrame;
            }
            return _sillHeaderSplitsNoggingsOnEndPoints;
        }
        set { _sillHeaderSplitsNoggingsOnEndPoints = value; }
    }

    /// <summary>
    /// Copies only the base nogging fields, so AddByFrame, Settings and the split flag keep their
    /// defaults.
    /// </summary>
    public VerticalFreeNogingInfo(NoggingInfo fromBase)
        : this()
    {
        CopyFields(fromBase);
    }

    /// <summary>
    /// After the base fields are copied, this also copies the members specific to vertical free
    /// noggings.
    /// </summary>
    public VerticalFreeNogingInfo(VerticalFreeNogingInfo fromBase, bool temp)
        : this(fromBase)
    {
        Settings = fromBase.Settings;
        AddByFrame = fromBase.AddByFrame;
        // Reading the source's getter resolves its flag first, so the copy always receives true or
        // false, never null.
        SillHeaderSplitsNoggingsOnEndPoints = fromBase.SillHeaderSplitsNoggingsOnEndPoints;
    }
}
public class VerticalFreeNogingInfoVM : GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.NoggingInfoVM
{
    private readonly VerticalFreeNogingInfo _noggingInfo;
    private NoggingSettings _settings;
    private bool _isCustomNoggingBlock;

    /// <summary>
    /// Keeps the same info object that the base receives, so updates write into the caller's
    /// instance.
    /// </summary>
    public VerticalFreeNogingInfoVM(VerticalFreeNogingInfo noggingInfo, TypesFilter typesFilter, ConfigurationType ct, NoggingSettings settings)
        : base(noggingInfo, ct, TypeOfNogging.VerticalFreeNogging, 1, typesFilter)
    {
        _settings = settings;
        _noggingInfo = noggingInfo;
    }

    /// <summary>
    /// Builds the base rules, then adds the frame-source choice, the split flag, the add-and-align
    /// group and the side choice. It ends by replaying change events so that read-only states match
    /// the initial values.
    /// </summary>
    public override void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isCustomNoggingBlock = false)
    {
        _isCustomNoggingBlock = isCustomNoggingBlock;
        base.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt, isCustomNoggingBlock);
        // Rule changes go to PropertyChangedMyy, which runs the base handler first.
        RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMyy);

        var space4 = "    ";

        AddAddAndAllignWithFrameRule();
        var ruleSplitsNoggingsOnEndpoints = RuleParameterExtended.CreateBooleanParameter("SillHeaderSplitsNoggingsOnEndPoints",
            FramingLocalizationUtils.GetString("globalCaptionSillHeaderSplitsVerticalNoggingOnEndPoints"),
            _noggingInfo.SillHeaderSplitsNoggingsOnEndPoints.Value, true);
        ruleSplitsNoggingsOnEndpoints.SetHelpKey(null);
        // Places the split flag directly after the short-noggings rule. If Insert throws, for
        // example because of an unusable index, the flag is appended to the end instead.
        var ruleUseShortNoggingsIndex = RuleParameters.GetIndexOfParameter("ruleUseShortNoggings");
        try
        {
            RuleParameters.Insert(ruleUseShortNoggingsIndex + 1, ruleSplitsNoggingsOnEndpoints);
        }
        catch //just in case
        {
            RuleParameters.Add(ruleSplitsNoggingsOnEndpoints);
        }

        //add and align with
        AddEmptyRule(FramingLocalizationUtils.GetString("globalCaptionAddAndAllignWith") + ":", "   ");
        AddBoolRuleAddAndAlignGroup("includeFrameEnds", space4 + FramingLocalizationUtils.GetString("globalCaptionEndConnectionStud"), _noggingInfo.Settings.FrameEnds);
        AddBoolRuleAddAndAlignGroup("includeStuds", space4 + FramingLocalizationUtils.GetString("globalCaptionVerticalStud"), _noggingInfo.Settings.Studs);
        AddBoolRuleAddAndAlignGroup("includeTopRidges", space4 + FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds"), _noggingInfo.Settings.TopRidges);
        AddBoolRuleAddAndAlignGroup("includeBottomRidges", space4 + FramingLocalizationUtils.GetString("globalCaptionBottomRidgeStuds"), _noggingInfo.Settings.BottomRidges);
        AddBoolRuleAddAndAlignGroup("includeTJoinStuds", space4 + FramingLocalizationUtils.GetString("globalCaptionTConnection"), _noggingInfo.Settings.Tjoin);
        AddBoolRuleAddAndAlignGroup("includeKings", space4 + FramingLocalizationUtils.GetString("globalCaptionKingStud"), _noggingInfo.Settings.OpeningSettings.King);
        AddBoolRuleAddAndAlignGroup("includeTrimmers", space4 + FramingLocalizationUtils.GetString("globalCaptionTrimmer"), _noggingInfo.Settings.OpeningSettings.Trimmer);
        AddBoolRuleAddAndAlignGroup("includeTopTrimmers", space4 + FramingLocalizationUtils.GetString("globalCaptionTopTrimmer"), _noggingInfo.Settings.OpeningSettings.TopTrimmer);
        AddBoolRuleAddAndAlignGroup("includeBottomTrimmers", space4 + FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer"), _noggingInfo.Settings.OpeningSettings.BottomTrimmer);
        AddBoolRuleAddAndAlignGroup("includeTopCripples", space4 + FramingLocalizationUtils.GetString("globalCaptionTopCripple"), _noggingInfo.Settings.OpeningSettings.TopCripple);
        AddBoolRuleAddAndAlignGroup("includeBottomCripples", space4 + FramingLocalizationUtils.GetString("globalCaptionBottomCripple"), _noggingInfo.Settings.OpeningSettings.BottomCripple);

        //get opening elements at side
        AddGetOpeningElementAtSideRule();

        // The order matters because two of these calls set the split flag's read-only state. The
        // BayType call runs last, so it decides that flag even when inserting is switched off. If
        // FindParameter returns null, the handler only forwards to PropertyChangedMy.
        PropertyChangedMyy(RuleParameters.FindParameter("insertNoggings_Rule"), null);
        PropertyChangedMyy(RuleParameters.FindParameter("ruleUseShortNoggings"), null);
        PropertyChangedMyy(RuleParameters.FindParameter("BayType"), null);
    }

    private void AddAddAndAllignWithFrameRule()
    {
        // Both the value and the keys are enum names, which lets GetEnum parse the selection back
        // with Enum.Parse.
        var rule = new RuleParameterExtended
        {
            Name = "addAndAllignWithFrame",
            Caption = Localization.GetString("globalCaptionAddAndAllignWithFrame"),
            ValueString = Enum.GetName(typeof(FrameSource), _noggingInfo.AddByFrame)
        };
        rule.SetHelpKey("AddAndAlignWith");
        foreach (FrameSource fs in Enum.GetValues(typeof(FrameSource)))
        {
            rule.AddKeyValue(Enum.GetName(typeof(FrameSource), fs), fs.GetDescription(), "");
        }
        rule.SetDataType(typeof(string));
        RuleParameters.Add(rule);
    }
    private void AddGetOpeningElementAtSideRule()
    {
        var rule = new RuleParameterExtended()
        {
            Name = "ruleGetOpeningElementsAtSide",
            Caption = Localization.GetString("globalCaptionFramingSide"),
            ValueString = Enum.GetName(typeof(FrameSide), _noggingInfo.Settings.OpeningSettings.Side),
        };
        rule.SetHelpKey(null);
        rule.SetDataType(typeof(string));

        foreach (FrameSide v in Enum.GetValues(typeof(FrameSide)))
        {
            // Only sides that IsValidOpeningSide accepts are offered, but the current value is set
            // whether or not it is among them.
            if (FrameSideUtilities.IsValidOpeningSide(v))
            {
                rule.AddKeyValue(Enum.GetName(typeof(FrameSide), v), v.GetOpeningSideCaption(), "");
            }
        }

        RuleParameters.Add(rule);
    }

    private void AddBoolRuleAddAndAlignGroup(string name, string caption, bool value)
    {
        var rule = new RuleParameterExtended
        {
            Name = name,
            Caption = caption,
            ValueString = value.ToString()
        };
        rule.SetDataType(typeof(bool));
        rule.SetHelpKey("AddAndAlignWith");

        RuleParameters.Add(rule);
    }
    /// <summary>
    /// Every label added through this method gets the same name, GroupName + "ruleEmpty".
    /// </summary>
    protected void AddEmptyRule(string caption, string value)
    {
        var rule = new RuleParameterExtended
        {
            Name = GroupName + "ruleEmpty",
            Caption = caption
        };
        rule.SetDataType(typeof(Label));
        rule.ValueString = value;
        RuleParameters.Add(rule);
    }

    /// <summary>
    /// All exceptions are swallowed. A failure partway through keeps the assignments already made
    /// and skips the rest, for example the side and the split flag.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc, bool updateParams = false)
    {
        try
        {
            base.UpdateFromRuleParameters(doc);

            // If the rule is missing or its value cannot be parsed, the current frame source is
            // kept.
            _noggingInfo.AddByFrame = GetEnum(_noggingInfo.AddByFrame);

            _noggingInfo.Settings.FrameEnds = GetValueBoolean("includeFrameEnds");
            _noggingInfo.Settings.Studs = GetValueBoolean("includeStuds");
            _noggingInfo.Settings.TopRidges = GetValueBoolean("includeTopRidges");
            _noggingInfo.Settings.BottomRidges = GetValueBoolean("includeBottomRidges");
            _noggingInfo.Settings.Tjoin = GetValueBoolean("includeTJoinStuds");
            // These three stud kinds have no rule of their own and always follow the Studs choice.
            _noggingInfo.Settings.AdditionalStuds
                = _noggingInfo.Settings.SupportStuds
                = _noggingInfo.Settings.AdditionalSupportStuds
                = _noggingInfo.Settings.Studs;

            _noggingInfo.Settings.OpeningSettings.King = GetValueBoolean("includeKings");
            _noggingInfo.Settings.OpeningSettings.Trimmer = GetValueBoolean("includeTrimmers");
            _noggingInfo.Settings.OpeningSettings.TopTrimmer = GetValueBoolean("includeTopTrimmers");
            _noggingInfo.Settings.OpeningSettings.BottomTrimmer = GetValueBoolean("includeBottomTrimmers");
            _noggingInfo.Settings.OpeningSettings.TopCripple = GetValueBoolean("includeTopCripples");
            _noggingInfo.Settings.OpeningSettings.BottomCripple = GetValueBoolean("includeBottomCripples");

            // If the rule is missing or holds an unknown name, this throws and the split flag
            // below is left unchanged.
            _noggingInfo.Settings.OpeningSettings.Side = (FrameSide)Enum.Parse(typeof(FrameSide), RuleParameters.FindParameter("ruleGetOpeningElementsAtSide").GetValueString());



            _noggingInfo.SillHeaderSplitsNoggingsOnEndPoints = RuleParameters.UpdateBoolean("SillHeaderSplitsNoggingsOnEndPoints", _noggingInfo.SillHeaderSplitsNoggingsOnEndPoints.Value);
        }
        catch { }
    }

    /// <summary>
    /// A null RuleParameters or a missing rule makes the parse throw, and the exception is caught
    /// so the fallback is returned.
    /// </summary>
    private FrameSource GetEnum(FrameSource fallBackValue)
    {
        try
        {
            return (FrameSource)Enum.Parse(typeof(FrameSource), RuleParameters?.FindParameter("addAndAllignWithFrame").GetValueString());
        }
        catch { }

        return fallBackValue;
    }

    /// <summary>
    /// A missing list or rule reads as false, so the related setting is cleared rather than kept.
    /// </summary>
    private bool GetValueBoolean(string name)
    {
        if (RuleParameters != null)
        {
            var p = RuleParameters.FindParameter(name);
            if (p != null)
                return p.GetValueBoolean();
        }
        return false;
    }
    #region Events

    /// <summary>
    /// Handles both user edits and the replayed calls from CreateRuleParameters. The sender may be
    /// null, and the base handler always runs.
    /// </summary>
    public void PropertyChangedMyy(object sender, PropertyChangedEventArgs e)
    {
        var t = sender as RuleParameterExtended;
        PropertyChangedMy(sender, e);
        if (t != null)
        {
            if (t.Name == "insertNoggings_Rule")
            {
                // Turning insertNoggings_Rule off makes every rule this class adds read-only, and
                // turning it on unlocks them again.
                SetReadOnly(!t.GetValueBoolean());
            }
            else if (t.Name == "BayType")
            {
                // The split flag can be edited only while the bay type counts as short bays.
                SetReadOnlyFlag("SillHeaderSplitsNoggingsOnEndPoints", !GetBayType().IsShortBays());
            }
        }
    }
    /// <summary>
    /// Covers each rule added by this class except the label row. A name here that differs from the
    /// one used at creation would not affect the intended rule.
    /// </summary>
    private void SetReadOnly(bool readOnly)
    {
        SetReadOnlyFlag("includeFrameEnds", readOnly);
        SetReadOnlyFlag("includeStuds", readOnly);
        SetReadOnlyFlag("includeKings", readOnly);
        SetReadOnlyFlag("includeTrimmers", readOnly);
        SetReadOnlyFlag("includeTopTrimmers", readOnly);
        SetReadOnlyFlag("includeBottomTrimmers", readOnly);
        SetReadOnlyFlag("includeTopCripples", readOnly);
        SetReadOnlyFlag("includeBottomCripples", readOnly);
        SetReadOnlyFlag("includeTopRidges", readOnly);
        SetReadOnlyFlag("includeBottomRidges", readOnly);
        SetReadOnlyFlag("includeTJoinStuds", readOnly);
        SetReadOnlyFlag("SillHeaderSplitsNoggingsOnEndPoints", readOnly);
        SetReadOnlyFlag("addAndAllignWithFrame", readOnly);
        SetReadOnlyFlag("ruleGetOpeningElementsAtSide", readOnly);
    }
    /// <summary>
    /// RuleParameters must already be built, because this dereferences it without a null check.
    /// </summary>
    private void SetReadOnlyFlag(string name, bool readOnly)
    {
        RuleParameters.SetReadOnlyForParameter(name, readOnly);
    }
    #endregion
}
