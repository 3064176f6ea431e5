/*
 * Holds the settings for one array of noggings: count, spacing, offset, direction, cut type, frame
 * side, measurement options and build-in-place row counts. It turns those settings into a group of
 * rule parameters for the settings grid, reads edited values back, and computes offset corrections
 * for sloped frames. CreateRuleParameters names every parameter with a fixed prefix followed by
 * arrayIndex. UpdateFromRuleParameters looks the same names up again, so both calls must receive
 * the same arrayIndex. Building the parameters can itself change this object: for single vertical
 * noggings it forces the offset calculation type and the measurement level. The getters combine
 * the stored direction, measurement level and sloped-offset mode with frame slope and section
 * sizes to produce signed distances.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Utilities;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Ac.Mui;
using BraceAddPossiton = GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton;
using FrameHostTypeEnum = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FrameHostType;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    #region Nogging settings and parameters
    /// <summary>
    /// Mutable settings object shared by the grid-building code and the geometry helpers. The copy
    /// constructor copies it field by field through reflection, so any instance field added later
    /// is copied automatically, but only shallowly.
    /// </summary>
    public class ArrayNoggings
    {

        /// <summary>
        /// Number of noggings in the array, 2 by default. It is read back from the
        /// "ruleArrayNumber" parameter through GetValueInteger, and the current value is passed
        /// along with it.
        /// </summary>
        public int Number { get => _number; set => _number = value; }

        /// <summary>
        /// Starts as BridgingElementCutsOtherElements. No rule parameter is built for it here, so
        /// only the copy constructor and direct assignment change it.
        /// </summary>
        public BridgingCutType CutType
        {
            get
            {
                return _cutType;

            }

            set
            {
                _cutType = value;


            }
        }



        /// <summary>
        /// Defaults to 2.0. It is edited through the "ruleArraySpacing" length parameter, which is
        /// read-only while ArrayDirection is None.
        /// </summary>
        public double Spacing
        {
            get
            {
                return _spacing;
            }

            set
            {
                _spacing = value;

            }
        }

        /// <summary>
        /// Starts at zero. It is shown under the "offset from top face" caption and converted back
        /// from the length parameter "ruleArrayOffset". It is read-only while ArrayDirection is
        /// None.
        /// </summary>
        public double Offset
        {
            get
            {
                return _offset;
            }

            set
            {
                _offset = value;
            }
        }

        /// <summary>
        /// When this is None, the array type rule leaves the offset, spacing, number and both
        /// build-in-place parameters read-only. ArrayFromTopBottomUtils.IsFromTop/IsFromBottom on
        /// this value also flips the sign of the slope and measure-to deltas below.
        /// </summary>
        public ArrayFromTopBottom ArrayDirection
        {
            get
            {
                return _arrayDirection;
            }

            set
            {
                _arrayDirection = value;
            }
        }

        /// <summary>
        /// The value Default means "not chosen yet". The getter replaces it on first read, so
        /// outside code never sees Default.
        /// </summary>
        private OffsetType _offsetCalculationType;

        public OffsetType OffsetCalculationType
        {
            get
            {
                // The getter has a side effect. The first read while the stored value is Default
                // writes Vertically or BySlope back into the field, depending on
                // ApplyOffVerticallyForSlopedFrames. From then on, changing
                // ApplyOffVerticallyForSlopedFrames has no effect unless Default is assigned
                // again.
                if (_offsetCalculationType == OffsetType.Default)
                {
                    if (ApplyOffVerticallyForSlopedFrames)
                        _offsetCalculationType = OffsetType.Vertically;
                    else
                        _offsetCalculationType = OffsetType.BySlope;
                }

                return _offsetCalculationType;
            }

            set
            {
                this._offsetCalculationType = value;
            }
        }
        /// <summary>
        /// Read only by the OffsetCalculationType getter, and only while that value is still
        /// Default.
        /// </summary>
        public bool ApplyOffVerticallyForSlopedFrames { get; set; }
        /// <summary>
        /// Struds,plates, Y fixes... to bottom, top. Defines how nogging is placed. From top it will be flushed al the bottom of plate,
        /// from bottom it will be flushed with top of plate, to center - starting at calculated height/2 and ending at H/2
        /// </summary>
        public MeasureTo MeasureOffsetsTo
        {
            get; set;
        }
        /// <summary>
        /// Backs AttachToTopBottomPlateSide, which is edited through the boolean parameter
        /// "rpAttachToTopBottomPlate" plus the array index.
        /// </summary>
        private bool _attachToTopBottomPlateSide;

        public bool AttachToTopBottomPlateSide
        {
            get
            {
                return _attachToTopBottomPlateSide;
            }

            set
            {
                _attachToTopBottomPlateSide = value;
            }
        }

        /// <summary>
        /// Also controls editability. When it is false, the AttachToSideAdditionalOffset parameter
        /// is built read-only, so that offset can be changed in the grid only while this flag is
        /// set.
        /// </summary>
        public bool AsStudSpacingAndOffset { get; set; }
        /// <summary>
        /// Extra offset used together with AsStudSpacingAndOffset. Its parameter is shown only for
        /// single vertical noggings and is not validated on creation (validate: false). It is
        /// checked afterwards by Validator.ValidateDouble.
        /// </summary>
        public double AttachToSideAdditionalOffset { get; set; }


        /// <summary>
        /// Created eagerly, so BuildInPlaceSettings is non-null unless null is assigned.
        /// UpdateFromRuleParameters writes directly into this instance's row counts.
        /// </summary>
        private BuildInPlaceRows _buildInPlaceSettings = new BuildInPlaceRows();
        public BuildInPlaceRows BuildInPlaceSettings
        {
            get => _buildInPlaceSettings; set => _buildInPlaceSettings = value;
        }

        /// <summary>
        /// Only surfaced as a visible parameter when the grid is built with isHorizontalVertical.
        /// It is read back through GetValueBoolean with no fallback value.
        /// </summary>
        public bool ArrayInRows
        {
            get
            {
                return _arrayInRows;
            }

            set
            {
                _arrayInRows = value;
            }
        }



        /// <summary>
        /// Noggings are arrayed in rows by default.
        /// </summary>
        private bool _arrayInRows = true;
        #endregion

        /// <summary>
        /// Leaves every member at its field initializer: 2 noggings, 2.0 spacing, ToCenter side, in
        /// rows.
        /// </summary>
        public ArrayNoggings()
        {

        }

        /// <summary>
        /// Sets only the direction. Every other member keeps the same defaults as the parameterless
        /// constructor.
        /// </summary>
        public ArrayNoggings(ArrayFromTopBottom arrayDirection)
        {
            ArrayDirection = arrayDirection;
        }

        /// <summary>
        /// when using constructor her entity variable will not be initialized. Use it ONLY to store items to Properties file, not for an entity type element!!
        /// </summary>
        public ArrayNoggings(ArrayNoggings fromObject)
        {
            // Takes all instance fields of this type, public and private, including those behind
            // auto-properties, and copies each value as is. Value types are duplicated, but
            // reference fields would end up shared between the two objects.
            foreach (FieldInfo fieldInfo in typeof(ArrayNoggings).GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                var value = fieldInfo.GetValue(fromObject);
                fieldInfo.SetValue(this, value);
            }
            // BuildInPlaceSettings is the one reference field here. It is replaced with a new
            // BuildInPlaceRows built from the source, so editing row counts on the copy does not
            // change the original.
            BuildInPlaceSettings = new BuildInPlaceRows(fromObject.BuildInPlaceSettings);


        }

        /// <summary>
        /// Default cut type for a new array.
        /// </summary>
        BridgingCutType _cutType = BridgingCutType.BridgingElementCutsOtherElements;

        int _number = 2;

        double _spacing = 2.0;

        /// <summary>
        /// Public field with no initializer, so it starts at the enum's zero value.
        /// CreateAdditionalSlopedOffsetTypeRule and both GetAdditionalOffsetBySlope overloads read
        /// it directly.
        /// </summary>
        public AdditionalSlopedOffsetType AdditionalSlopedOffsetType;

        double _offset;

        ArrayFromTopBottom _arrayDirection;

        /// <summary>
        /// Backs OffsetMeasurementLevel. Only OnLayerTop and OnLayerBottom produce a non-zero delta
        /// in GetOffsetLevelDelta.
        /// </summary>
        ArrayNoggingOffsetType _offsetType;

        public ArrayNoggingOffsetType OffsetMeasurementLevel
        {
            get
            {
                return _offsetType;
            }

            set
            {
                _offsetType = value;
            }
        }

        /// <summary>
        /// Frame side for the array, edited through the frame-side rule. It is read back from the
        /// parameter named "ruleFrameSide" plus the array index.
        /// </summary>
        public BraceAddPossiton AddToSide { get => _addToSide; set => _addToSide = value; }


        /// <summary>
        /// New arrays sit at the centre of the frame unless configured otherwise.
        /// </summary>
        BraceAddPossiton _addToSide = BraceAddPossiton.ToCenter;

        #region RP
        /// <summary>
        /// Builds the "ArrayN"+arrayIndex group in a fixed order and fills every parameter from the
        /// current property values. Each parameter is named with a prefix plus arrayIndex, which
        /// UpdateFromRuleParameters later searches for. Any exception inside the try is swallowed,
        /// so the caller may receive a group holding only the parameters added before the failure.
        /// </summary>
        public RuleParameterGroup CreateRuleParameters(StudType studsType, bool rotateBySlope, Document doc, string lengthFormat, ConfigurationType ct, string arrayIndex, bool isHorizontalVertical = false, bool isArrayOffsetTypeVisible = false)
        {
            // The array type rule is built first because its caption ("Array N", or "Offset" for
            // horizontal-vertical grids) also becomes the group caption.
            RuleParameterExtended arrType = CreateArrayTypeRule(studsType, arrayIndex, isHorizontalVertical);

            RuleParameterGroup RPGArrayN = new RuleParameterGroup("ArrayN" + arrayIndex, arrType.Caption);
            // The group is laid out in two columns.
            RPGArrayN.RuleParameterType = RuleParameterType.DoubleColumn;
            try
            {
                RPGArrayN.Add(arrType);

                // The frame-side rule is visible only when all of these hold: the caller asks for
                // it, the configuration is not siding, and the stud type is either not a
                // horizontal or single vertical nogging, or is an additional stud, or is
                // VerticalFreeNoggingStud.
                RuleParameterExtended arrOffsetType = AddArrayOffsetTypeRule(arrayIndex, isArrayOffsetTypeVisible &&
                    (StudTypeUtilities.IsHorizontalNogging(studsType) == false && StudTypeUtilities.IsVerticalNoggingSingle(studsType) == false
                    || StudTypeUtilities.IsAdditionalStud(studsType) || studsType == StudType.VerticalFreeNoggingStud)// if is additional stud visible
                    && ConfigurationTypeUtils.IsSidingConfiguration(ct) == false
                        );
                RPGArrayN.Add(arrOffsetType);


                RuleParameterExtended rpAttachToTopBottomPlateSide = RuleParameterExtended.CreateBooleanParameter
                ("rpAttachToTopBottomPlate" + arrayIndex, FramingLocalizationUtils.GetString("globalCaptionAttachToTopBottomPlate"), AttachToTopBottomPlateSide,
                StudTypeUtilities.IsHorizontalNogging(studsType));
                // The help key is built from the stud type, so each stud type can point to its own
                // help topic.
                rpAttachToTopBottomPlateSide.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
                RPGArrayN.Add(rpAttachToTopBottomPlateSide);

                RuleParameterExtended rpAsSpacingAndOffset = RuleParameterExtended.CreateBooleanParameter
                ("AsStudSpacingAndOffset" + arrayIndex, FramingLocalizationUtils.GetString("globalCaptionAsStudSpacingAndOffset"), AsStudSpacingAndOffset,
                    StudTypeUtilities.IsVerticalNoggingSingle(studsType));

                // The same help-key rule is repeated for several parameters. Floor hosts and
                // VerticalNoggingStud share the "ruleArray1stHalf_" topic, while other hosts get a
                // key made from the parameter name and stud type.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor || studsType == StudType.VerticalNoggingStud)
                    rpAsSpacingAndOffset.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
                else
                    rpAsSpacingAndOffset.SetHelpKey(rpAsSpacingAndOffset.Name + "_" + studsType.ToString());
                RPGArrayN.Add(rpAsSpacingAndOffset);

                RuleParameterExtended rpAttachToSideAdditionalOffset = RuleParameterExtended.CreateLength(doc, "AttachToSideAdditionalOffset"
                    + arrayIndex, FramingLocalizationUtils.GetString("globalCaptionAttachToSideAdditionalOffset"), AttachToSideAdditionalOffset, lengthFormat, validate: false);
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor || studsType == StudType.VerticalNoggingStud)
                    rpAttachToSideAdditionalOffset.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
                else
                    rpAttachToSideAdditionalOffset.SetHelpKey(rpAttachToSideAdditionalOffset.Name + "_" + studsType.ToString());

                // The read-only state and visibility are fixed from the values at build time.
                // Rebuilding the group is what reflects a changed AsStudSpacingAndOffset.
                rpAttachToSideAdditionalOffset.ReadOnly = !AsStudSpacingAndOffset;
                rpAttachToSideAdditionalOffset.IsVisible = StudTypeUtilities.IsVerticalNoggingSingle(studsType);
                // The callback is wrapped in a WeakFunc around Validator.ValidateDouble, so the
                // grid holds the validator through that wrapper instead of a plain delegate.
                rpAttachToSideAdditionalOffset.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                RPGArrayN.Add(rpAttachToSideAdditionalOffset);


                // The call order matters. For single vertical noggings these two builders
                // overwrite OffsetCalculationType with BySlope and OffsetMeasurementLevel with
                // OnLayerCenter on this object before adding their rules.
                RPGArrayN.Add(CreateOffsetCalculationTypeRule(studsType, arrayIndex, rotateBySlope));
                RPGArrayN.Add(CreateOffsetMeasurementLevelRule(studsType, arrayIndex));
                RuleParameterExtended rpvalOffset = RuleParameterExtended.CreateLength(doc, "ruleArrayOffset" + arrayIndex,
                    FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace"), Offset, lengthFormat, validate: false);
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor || studsType == StudType.VerticalNoggingStud)
                    rpvalOffset.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
                else
                    rpvalOffset.SetHelpKey("ruleArrayOffsetFromBaseFace_" + studsType.ToString());


                // With no array direction there is nothing to offset from, so the offset is
                // locked. Spacing, number and the build-in-place rows follow the same rule.
                rpvalOffset.ReadOnly = ArrayDirection == ArrayFromTopBottom.None;

                rpvalOffset.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                RPGArrayN.Add(rpvalOffset);

                RPGArrayN.Add(CreateAdditionalSlopedOffsetTypeRule(arrayIndex, studsType));

                RuleParameterExtended rpvalSpacing = RuleParameterExtended.CreateLength(doc, "ruleArraySpacing" + arrayIndex,
                    Localization.GetString("globalCaptionSpacing"), Spacing, lengthFormat, validate: false);
                rpvalSpacing.SetHelpKey("ruleArraySpacing_" + studsType.ToString());
                rpvalSpacing.ReadOnly = ArrayDirection == ArrayFromTopBottom.None;

                rpvalSpacing.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                RPGArrayN.Add(rpvalSpacing);

                RuleParameterExtended rpArrayInRows = RuleParameterExtended.CreateBooleanParameter
                    ("ruleArrayInRows" + arrayIndex, Localization.GetString("globalCaptionArrayInRow"), ArrayInRows);
                rpArrayInRows.IsVisible = isHorizontalVertical;
                RPGArrayN.Add(rpArrayInRows);

                var rpvalNumber = RuleParameterExtended.CreateIntParameter("ruleArrayNumber" + arrayIndex,
                    Localization.GetString("globalCaptionNumber"), Number);
                rpvalNumber.SetHelpKey("ruleArrayNumber_" + studsType.ToString());
                rpvalNumber.ReadOnly = ArrayDirection == ArrayFromTopBottom.None;
                RPGArrayN.Add(rpvalNumber);

                // In a siding configuration the second array is fully locked: array type, offset,
                // spacing and number all become read-only. arrayIndex is compared as the string
                // "2".
                if (ConfigurationTypeUtils.IsSidingConfiguration(ct) && arrayIndex == "2")
                {
                    arrType.ReadOnly = true;
                    rpvalOffset.ReadOnly = true;
                    rpvalSpacing.ReadOnly = true;
                    rpvalNumber.ReadOnly = true;
                }

                // The measure-to rule is built by hand. Each key is the MeasureTo enum name, and
                // its caption comes from MeasureToUtils for the given stud type. The enum name of
                // the current MeasureOffsetsTo is selected, which is also what
                // UpdateFromRuleParameters parses back.
                RuleParameterExtended measureTo = new RuleParameterExtended();
                measureTo.IsVisible = true;
                measureTo.Name = "ruleMeasureOffsetsTo" + arrayIndex;
                measureTo.Caption = Localization.GetString("globalCaptionMeasurementTo");
                measureTo.SetHelpKey("ruleMeasureOffsetsTo_" + studsType.ToString());

                foreach (MeasureTo ot in Enum.GetValues(typeof(MeasureTo)))
                {
                    measureTo.AddKeyValue(Enum.GetName(typeof(MeasureTo), ot), MeasureToUtils.GetCaption(ot, studsType), "");


                }

                measureTo.ValueString = Enum.GetName(typeof(MeasureTo), MeasureOffsetsTo);
                RPGArrayN.Add(measureTo);


                // Always true in this method, so both build-in-place row parameters are shown.
                var headerVisible = true;
                // A text label placed above the two row-count inputs. It has no value and is never
                // read back.
                var rpBuildInPlaceRows = RuleParameterExtended.CreateLabelTextParameter("ruleEmpty" + arrayIndex, FramingLocalizationUtils.GetString("labelBuildInPlaceAndLinkToConnected", "") + ":");
                RPGArrayN.Add(rpBuildInPlaceRows);
                rpBuildInPlaceRows.SetHelpKey("ruleArrayBottom_" + studsType.ToString());

                var rpBuildInPlaceBottom = new RuleParameterExtended();
                rpBuildInPlaceBottom.IsVisible = headerVisible;
                rpBuildInPlaceBottom.ReadOnly = ArrayDirection == ArrayFromTopBottom.None;

                rpBuildInPlaceBottom.Name = "ruleBuildInPlaceFromBottom" + arrayIndex;
                rpBuildInPlaceBottom.SetHelpKey("ruleArrayBottom_" + studsType.ToString());

                // Single vertical noggings run along the member, so their captions say "from
                // start" and "from end" instead of "from bottom" and "from top".
                if (StudTypeUtilities.IsVerticalNoggingSingle(studsType))
                    rpBuildInPlaceBottom.Caption = FramingLocalizationUtils.GetString("globalCaptionBuildInPlaceFromStart");
                else
                    rpBuildInPlaceBottom.Caption = FramingLocalizationUtils.GetString("globalCaptionBuildInPlaceFromBottom");
                // The row count is stored as text and tagged with an int data type.
                // UpdateFromRuleParameters reads it back with GetValueInteger.
                rpBuildInPlaceBottom.ValueString = Convert.ToString(BuildInPlaceSettings.NumberOfRowsFromBottom);
                rpBuildInPlaceBottom.SetDataType(typeof(int));


                RPGArrayN.Add(rpBuildInPlaceBottom);




                var rpBuildInPlaceTop = new RuleParameterExtended();
                rpBuildInPlaceTop.ReadOnly = ArrayDirection == ArrayFromTopBottom.None;


                rpBuildInPlaceTop.IsVisible = headerVisible;
                rpBuildInPlaceTop.Name = "ruleBuildInPlaceFromTop" + arrayIndex;
                rpBuildInPlaceTop.Caption = FramingLocalizationUtils.GetString("globalCaptionBuildInPlaceFromTop");
                rpBuildInPlaceTop.SetHelpKey("ruleArrayBottom_" + studsType.ToString());
                // This branch decides the final caption: "from end" for single vertical noggings
                // and "from top" for every other stud type.
                if (StudTypeUtilities.IsVerticalNoggingSingle(studsType))
                    rpBuildInPlaceTop.Caption = FramingLocalizationUtils.GetString("globalCaptionBuildInPlaceFromEnd");
                else
                    rpBuildInPlaceTop.Caption = FramingLocalizationUtils.GetString("globalCaptionBuildInPlaceFromTop");
                rpBuildInPlaceTop.ValueString = Convert.ToString(BuildInPlaceSettings.NumberOfRowsFromTop);
                rpBuildInPlaceTop.SetDataType(typeof(int));


                RPGArrayN.Add(rpBuildInPlaceTop);

            }
            catch
            {

            }




            // Returned even after a swallowed exception, possibly incomplete.
            return RPGArrayN;
        }

        /// <summary>
        /// Offers every OffsetType except Default and hides the rule on wall hosts. For single
        /// vertical noggings it forces BySlope and makes the rule read-only. It then selects the
        /// current value through the OffsetCalculationType getter.
        /// </summary>
        private RuleParameterExtended CreateOffsetCalculationTypeRule(StudType studsType, string arrayIndex, bool rotateBySlope)
        {
            RuleParameterExtended arrOffsetType = new RuleParameterExtended();
            arrOffsetType.Name = "OffsetCalculationType" + arrayIndex;
            arrOffsetType.Caption = FramingLocalizationUtils.GetString("globalCaptionOffsetCalculationType");
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor || studsType == StudType.VerticalNoggingStud)
                arrOffsetType.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
            else
                arrOffsetType.SetHelpKey("ApplyOffsetBy_" + studsType.ToString());


            foreach (OffsetType ot in Enum.GetValues(typeof(OffsetType)))
            {
                // Default is left out of the choices. The getter never returns Default, so the
                // selected ValueString always names one of the listed keys.
                if (ot != OffsetType.Default)
                    arrOffsetType.AddKeyValue(Enum.GetName(typeof(OffsetType), ot), ot.GetDescription(), "");
            }

            // GLOBAL_STATE is global, so visibility depends on the host currently being edited
            // rather than on this object.
            arrOffsetType.IsVisible = !GLOBAL_STATE.IsWall();

            if (StudTypeUtilities.IsVerticalNoggingSingle(studsType))
            {
                arrOffsetType.ReadOnly = IsOffsetCalculationTypeAlwaysReadOnly(studsType);
                // This assignment persists in the object, not just in the displayed rule.
                OffsetCalculationType = OffsetType.BySlope;
            }

            //The ArrayNoggings from viewmodel will always keep default configuration - used when some settings are changed, to recolculate offsets
            /*
             The configuration when user chooses the calculation type are stored to the entity. Configuration from viewmodel is used only as default for revit config
             */
            arrOffsetType.ValueString = Enum.GetName(typeof(OffsetType), OffsetCalculationType);
            arrOffsetType.SetDataType(typeof(string));


            return arrOffsetType;
        }
        /// <summary>
        /// True exactly when the stud type is a single vertical nogging. The builder calls it only
        /// under that same condition, so the rule always ends up read-only there.
        /// </summary>
        public static bool IsOffsetCalculationTypeAlwaysReadOnly(StudType studsType)
        {
            if (StudTypeUtilities.IsVerticalNoggingSingle(studsType))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Like the calculation type rule, but Default is not filtered, so every
        /// ArrayNoggingOffsetType value is offered. Single vertical noggings are pinned to
        /// OnLayerCenter, which makes GetOffsetLevelDelta return zero for them.
        /// </summary>
        private RuleParameterExtended CreateOffsetMeasurementLevelRule(StudType studsType, string arrayIndex)
        {
            RuleParameterExtended arrOffsetType = new RuleParameterExtended();
            arrOffsetType.Name = "OffsetMeasurementLevel" + arrayIndex;
            arrOffsetType.Caption = FramingLocalizationUtils.GetString("globalCaptionOffsetMeasurementLevel");
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor || studsType == StudType.VerticalNoggingStud)
                arrOffsetType.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
            else
                arrOffsetType.SetHelpKey("ApplyOffsetBy_" + studsType.ToString());

            foreach (ArrayNoggingOffsetType ot in Enum.GetValues(typeof(ArrayNoggingOffsetType)))
            {
                arrOffsetType.AddKeyValue(Enum.GetName(typeof(ArrayNoggingOffsetType), ot), ot.GetDescription(), "");
            }
            arrOffsetType.IsVisible = !GLOBAL_STATE.IsWall();

            if (StudTypeUtilities.IsVerticalNoggingSingle(studsType))
            {
                arrOffsetType.ReadOnly = IsOffsetMeasurementLevelAlwaysReadOnly(studsType);
                OffsetMeasurementLevel = ArrayNoggingOffsetType.OnLayerCenter;
            }

            //The ArrayNoggings from viewmodel will always keep default configuration - used when some settings are changed, to recolculate offsets
            /*
             The configuration when user chooses the calculation type are stored to the entity. Configuration from viewmodel is used only as default for revit config
             */
            arrOffsetType.ValueString = Enum.GetName(typeof(ArrayNoggingOffsetType), OffsetMeasurementLevel);
            arrOffsetType.SetDataType(typeof(string));
            return arrOffsetType;
        }

        /// <summary>
        /// Same condition as IsOffsetCalculationTypeAlwaysReadOnly, kept separate for the
        /// measurement level rule.
        /// </summary>
        public static bool IsOffsetMeasurementLevelAlwaysReadOnly(StudType studsType)
        {
            if (StudTypeUtilities.IsVerticalNoggingSingle(studsType))
                return true;
            else
                return false;
        }


        /// <summary>
        /// Lists every AdditionalSlopedOffsetType value and selects the current field value. It is
        /// hidden on wall hosts like the other slope-related rules.
        /// </summary>
        private RuleParameterExtended CreateAdditionalSlopedOffsetTypeRule(string arrayIndex, StudType studsType)
        {
            RuleParameterExtended arrOffsetType = new RuleParameterExtended();
            arrOffsetType.Name = "AdditionalSlopedOffsetType" + arrayIndex;
            arrOffsetType.Caption = FramingLocalizationUtils.GetString("globalCaptionAdditionalSlopedOffsetType");
            arrOffsetType.SetHelpKey("AdditionalSlopedOffsetType_" + studsType.ToString());

            foreach (AdditionalSlopedOffsetType ot in Enum.GetValues(typeof(AdditionalSlopedOffsetType)))
            {
                arrOffsetType.AddKeyValue(Enum.GetName(typeof(AdditionalSlopedOffsetType), ot), ot.GetDescription(), "");
            }
            arrOffsetType.IsVisible = !GLOBAL_STATE.IsWall();
            arrOffsetType.ValueString = Enum.GetName(typeof(AdditionalSlopedOffsetType), this.AdditionalSlopedOffsetType);
            arrOffsetType.SetDataType(typeof(string));
            return arrOffsetType;
        }




        /// <summary>
        /// Builds the array direction choice list and filters options by stud type.
        /// FromHigherElementInPair options are kept only for additional studs. FromMiddle is kept
        /// for vertical noggings and for horizontal noggings that are not additional studs. The
        /// captions depend on whether the grid is horizontal-vertical and on the host type.
        /// </summary>
        private RuleParameterExtended CreateArrayTypeRule(StudType studsType, string arrayIndex, bool isHorizontalVertical)
        {
            RuleParameterExtended arrType = new RuleParameterExtended();
            arrType.Name = "ruleArrayType" + arrayIndex;
            arrType.Caption = Localization.GetString("globalCaptionArray", "Array") + " " + arrayIndex;
            // In horizontal-vertical grids the rule describes where the offset is measured from,
            // so its caption becomes "Offset" instead of "Array N".
            if (isHorizontalVertical)
                arrType.Caption = Localization.GetString("globalCaptionOffset");

            arrType.SetHelpKey("ruleArray1stHalf_" + studsType.ToString());
            foreach (ArrayFromTopBottom ot in Enum.GetValues(typeof(ArrayFromTopBottom)))
            {
                // Example: for a stud type that is not an additional stud, both
                // FromHigherElementInPair values are skipped here before any caption logic runs.
                if (!StudTypeUtilities.IsAdditionalStud(studsType)
                    && (ot == ArrayFromTopBottom.FromHigherElementInPairFromBottom
                     || ot == ArrayFromTopBottom.FromHigherElementInPairFromTop))
                    continue;
                else if (ot == ArrayFromTopBottom.FromMiddle
                    && !StudTypeUtilities.IsVerticalNogging(studsType)
                    && (StudTypeUtilities.IsAdditionalStud(studsType)
                    || !StudTypeUtilities.IsHorizontalNogging(studsType)))
                    continue;
                else if (!isHorizontalVertical)
                {
                    // In array mode only FromBottom and FromTop get stud-specific captions, with
                    // vertical-nogging variants. Any other value uses its enum description.
                    switch (ot)
                    {
                        case ArrayFromTopBottom.FromBottom:
                            string caption = FramingLocalizationUtils.GetString("globalCaptionArrayFromBottom");
                            if (StudTypeUtilities.IsVerticalNogging(studsType))
                                caption = Localization.GetString("globalCaptionArrayFromBottomVertical");
                            arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), caption, "");
                            break;

                        case ArrayFromTopBottom.FromTop:
                            string caption2 = FramingLocalizationUtils.GetString("globalCaptionArrayFromTop");
                            if (StudTypeUtilities.IsVerticalNogging(studsType))
                                caption2 = Localization.GetString("globalCaptionArrayFromTopVertical");
                            arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), caption2, "");
                            break;

                        default:
                            arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), ot.GetDescription(), "");
                            break;
                    }


                }
                else if (ot == ArrayFromTopBottom.FromBottom)
                {
                    // FromBottom caption: the lower end's start for additional studs, the bottom
                    // for floors, and the base for every other host.
                    if (StudTypeUtilities.IsAdditionalStud(studsType))
                        arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromLowerEndStart"), "");
                    else if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor)
                        arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromBottom"), "");
                    else
                        arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromBase"), "");
                }
                else if (ot == ArrayFromTopBottom.FromTop)
                {
                    // FromTop caption: the lower end's end for additional studs, the top for
                    // floors, and the end for every other host.
                    if (StudTypeUtilities.IsAdditionalStud(studsType))
                        arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromLowerEndEnd"), "");
                    else if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostTypeEnum.Floor)
                        arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromTop"), "");
                    else
                        arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromEnd"), "");
                }
                else if (ot == ArrayFromTopBottom.FromHigherElementInPairFromTop)
                {
                    arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromHigherEndEnd"), "");
                }
                else if (ot == ArrayFromTopBottom.FromHigherElementInPairFromBottom)
                {
                    arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), Localization.GetString("globalCaptionOffsetFromHigherEndStart"), "");
                }
                else
                {
                    // For HorAdditionalElementStud in horizontal-vertical mode, values such as
                    // None or FromMiddle are dropped entirely. Only the end-based offset choices
                    // remain.
                    if (studsType == StudType.HorAdditionalElementStud)
                        continue;

                    arrType.AddKeyValue(Enum.GetName(typeof(ArrayFromTopBottom), ot), ot.GetDescription(), "");
                }

            }
            // The stored direction is selected by enum name, the same form
            // UpdateFromRuleParameters parses back.
            arrType.ValueString = Enum.GetName(typeof(ArrayFromTopBottom), ArrayDirection);
            arrType.SetDataType(typeof(string));
            return arrType;
        }

        /// <summary>
        /// The frame-side rule comes from HorAdditionalElementVM.CreateFrameSideRule, seeded with
        /// AddToSide. Only its visibility is decided here.
        /// </summary>
        private RuleParameterExtended AddArrayOffsetTypeRule(string arrayIndex, bool isVisible)
        {
            RuleParameterExtended arrOffsetType = HorAdditionalElementVM.CreateFrameSideRule(AddToSide, arrayIndex);
            arrOffsetType.IsVisible = isVisible;

            return arrOffsetType;
        }
        /// <summary>
        /// use with caution! It will not update all parameters in ArrayNoggings - only linked to rp!
        /// </summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, string arrayIndex)
        {
            // Each value is read in its own try so that a missing or unparsable parameter leaves
            // just that property unchanged. A parameter that is not found is skipped the same way.
            // Only values that have a parameter are updated; members such as CutType are never
            // touched.
            try
            {
                var rpg = ruleParameters;
                try
                {
                    // If the collection holds the "ArrayN" group for this index, the search
                    // continues inside that group. Otherwise the given collection is searched
                    // directly, so both the outer list and the group's own list are accepted.
                    var rp = rpg.FindParameter("ArrayN" + arrayIndex) as RuleParameterGroup;
                    if (rp != null)
                        rpg = rp.GroupParameters;
                }
                catch
                {

                }


                try
                {
                    RuleParameterExtended FrameSide = rpg.FindParameter("ruleFrameSide" + arrayIndex);
                    if (FrameSide != null)
                    {
                        // Enum.Parse throws on a name that is not a BraceAddPossiton member. The
                        // catch then leaves AddToSide as it was.
                        AddToSide = (BraceAddPossiton)Enum.Parse(typeof(BraceAddPossiton), FrameSide.GetValueString());
                    }
                }
                catch
                {
                }

                try
                {
                    RuleParameterExtended vald = rpg.FindParameter("ruleArraySpacing" + arrayIndex);
                    if (vald != null)
                        Spacing = vald.GetLenghtValueDoubleFromDoubleOfFractional(doc, Spacing);
                }
                catch
                {
                }
                try
                {
                    RuleParameterExtended vald = rpg.FindParameter("ruleArrayOffset" + arrayIndex);
                    if (vald != null)
                        Offset = vald.GetLenghtValueDoubleFromDoubleOfFractional(doc, Offset);
                }
                catch
                {
                }
                try
                {
                    RuleParameterExtended valint = rpg.FindParameter("ruleArrayNumber" + arrayIndex);
                    if (valint != null)
                        Number = valint.GetValueInteger(Number);
                }
                catch
                {
                }

                try
                {
                    RuleParameterExtended arrayType = rpg.FindParameter("ruleArrayType" + arrayIndex);
                    if (arrayType != null)
                        ArrayDirection = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), arrayType.GetValueString());
                }
                catch
                {

                }

                // Unlike the neighbouring reads, these three calls have no try of their own. An
                // exception here goes to the outer catch and skips every read that follows.
                AttachToTopBottomPlateSide = rpg.UpdateBoolean("rpAttachToTopBottomPlate" + arrayIndex, AttachToTopBottomPlateSide);
                AsStudSpacingAndOffset = rpg.UpdateBoolean("AsStudSpacingAndOffset" + arrayIndex, AsStudSpacingAndOffset);
                AttachToSideAdditionalOffset = rpg.UpdateDoubleLength("AttachToSideAdditionalOffset" + arrayIndex,
                    doc, AttachToSideAdditionalOffset);
                try
                {
                    RuleParameterExtended measureTo = rpg.FindParameter("ruleMeasureOffsetsTo" + arrayIndex);
                    if (measureTo != null)
                        MeasureOffsetsTo = (MeasureTo)Enum.Parse(typeof(MeasureTo), measureTo.GetValueString());
                }
                catch
                {

                }



                try
                {
                    RuleParameterExtended rpval = rpg.FindParameter("ruleBuildInPlaceFromBottom" + arrayIndex);
                    if (rpval != null)
                        BuildInPlaceSettings.NumberOfRowsFromBottom = rpval.GetValueInteger(BuildInPlaceSettings.NumberOfRowsFromBottom);
                }
                catch
                {

                }
                try
                {
                    RuleParameterExtended rpval = rpg.FindParameter("ruleBuildInPlaceFromTop" + arrayIndex);
                    if (rpval != null)
                        BuildInPlaceSettings.NumberOfRowsFromTop = rpval.GetValueInteger(BuildInPlaceSettings.NumberOfRowsFromTop);
                }
                catch
                {

                }
                try
                {
                    RuleParameterExtended rpInRows = rpg.FindParameter("ruleArrayInRows" + arrayIndex);
                    if (rpInRows != null)
                        ArrayInRows = rpInRows.GetValueBoolean();
                }
                catch
                {

                }

                try
                {
                    // Both enums share one try, so a failure on the calculation type also skips
                    // the measurement level. Passing the getter as the fallback resolves a stored
                    // Default before the update.
                    OffsetCalculationType = rpg.UpdateEnum<OffsetType>("OffsetCalculationType" + arrayIndex, OffsetCalculationType);
                    OffsetMeasurementLevel = rpg.UpdateEnum<ArrayNoggingOffsetType>("OffsetMeasurementLevel" + arrayIndex, OffsetMeasurementLevel);

                }
                catch { }
                try
                {
                    this.AdditionalSlopedOffsetType = rpg.UpdateEnum<AdditionalSlopedOffsetType>("AdditionalSlopedOffsetType" + arrayIndex, this.AdditionalSlopedOffsetType);
                }
                catch
                {

                }

            }
            catch
            {

            }








        }
        #endregion

        #region Getters

        #region GetOffsetAtTypeFromRuleParameters

        /// <summary>
        /// Calculates offset based on element slope, position in vector, calculated data - all elements should be calculated respected to it's height
        /// </summary>
        ///  <param name="externalInternalType">define if element is horizontal or inclined and how should be it aligned to adjacent element when they are rotated as slope</param>
        internal double ApplyOffsetLevelDelta(double layerThickness, double frameHostSlope, ArrayNoggings arrayNoggings, ExternalInternalType externalInternalType, double offset)
        {
            // The measurement level comes from the passed arrayNoggings, while GetOffsetLevelDelta
            // takes the array direction from this instance.
            var delta = GetOffsetLevelDelta(layerThickness, frameHostSlope, arrayNoggings.OffsetMeasurementLevel, externalInternalType);
            return offset + delta;
        }
        /// <summary>
        /// Calculates offset based on element slope, position in vector, calculated data - all elements should be calculated respected to it's height
        /// </summary>
        public double GetOffsetLevelDelta(double layerThickness, double frameHostSlope, ArrayNoggingOffsetType offsetLevel, ExternalInternalType externalInternalType)
        {
            // Elements aligned vertically get no correction for layer thickness.
            if (externalInternalType == ExternalInternalType.Vertically)
                return 0;



            double delta;
            // The correction is half the layer thickness times the tangent of the slope. Example:
            // thickness 0.2 and slope π/4 give 0.1 × 1 = 0.1. From the top the sign flips to -0.1,
            // so OnLayerTop returns -0.1 and OnLayerBottom returns +0.1.
            delta = layerThickness / 2 * Math.Tan(frameHostSlope);

            if (ArrayFromTopBottomUtils.IsFromTop(ArrayDirection))
                delta = -delta;
            if (offsetLevel == ArrayNoggingOffsetType.OnLayerTop)
                return delta;
            else if (offsetLevel == ArrayNoggingOffsetType.OnLayerBottom)
                return -delta;
            // Any other level, OnLayerCenter among them, is measured at mid-layer and needs no
            // shift.
            return 0;
        }
        #endregion
        /// <summary>
        /// Reads the slope from frame.CommonWallFrameInfo. Any exception, including a missing frame
        /// info, yields false.
        /// </summary>
        internal bool IsOffsetTypeRecalculationNeeded(TotalFrame frame, double layerThickness)
        {
            try
            {
                return IsOffsetTypeRecalculationNeeded(frame, layerThickness, frame.CommonWallFrameInfo.FrameHostSlope);

            }
            catch
            {


            }
            return false;

        }
        internal bool IsOffsetTypeRecalculationNeeded(TotalFrame frame, double layerThickness, double frameHostSlope)
        {
            try
            {
                // A recalculation is needed only on a sloped host with a layer of positive
                // thickness. It is then needed when the plate on the array's starting side (top
                // for from-top arrays, bottom otherwise) is not rotated by the slope.
                if (!frameHostSlope.IsDoublesEqual(0) && layerThickness > 0)
                {
                    if (ArrayFromTopBottomUtils.IsFromTop(ArrayDirection))
                        return !TotalFrameExtensionMethods.IsTopRotateBySlope(frame);
                    else
                        return !TotalFrameExtensionMethods.IsBottomRotateBySlope(frame);
                }
            }
            catch
            {


            }
            return false;

        }
        #region GetMeasureToDeltaInVector
        //used only of vertical
        internal double GetMeasureToDeltaInVector(FamilySymbol fs, bool rotate90, bool rotate180)
        {
            // Stays at 0 when MeasureOffsetsTo is Center or when anything below throws.
            var calculated = 0.0;
            // On non-wall hosts the meaning of rotate90 is inverted before choosing which section
            // dimension applies.
            if (!GLOBAL_STATE.IsWall())
                rotate90 = !rotate90;

            try
            {
                // Returns a signed shift that moves the measured point from the element's centre
                // to its face. The sign follows the array direction.
                if (MeasureOffsetsTo != MeasureTo.Center)
                {
                    double elementFromTop, elementFromBottom;
                    if (rotate90)
                    {

                        // For rotated sections the face offsets come from BeamOpenClosedFaceUtils.
                        // They are swapped unless rotate180 is set, so the open or closed face
                        // ends up on the correct side.
                        BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out var fromBottom, out var fromTop);

                        if (rotate180)
                        {

                            elementFromBottom = fromBottom;
                            elementFromTop = fromTop;

                        }
                        else
                        {

                            elementFromBottom = fromTop;
                            elementFromTop = fromBottom;

                        }



                    }
                    else
                    {

                        // For an unrotated section both faces are half of H from the centre.
                        // Example: H 0.3 gives 0.15 on each side.
                        var B = FramingBeamUtils.GetH(fs);
                        elementFromTop = B / 2;
                        elementFromBottom = B / 2;

                    }

                    // Bottom measured from the bottom returns +elementFromBottom; bottom measured
                    // from the top returns its negative. Example: H 0.3, unrotated, Bottom, from
                    // the bottom gives 0.15.
                    if (MeasureOffsetsTo == MeasureTo.Bottom)
                    {
                        //element should be located from bottom of layer

                        if (ArrayFromTopBottomUtils.IsFromBottom(ArrayDirection))
                        {

                            return elementFromBottom;


                        }
                        else
                        {


                            return -elementFromBottom;

                        }
                    }
                    else
                    {

                        //element should be located from top of layer

                        if (ArrayFromTopBottomUtils.IsFromBottom(ArrayDirection))
                        {


                            // Any other value except Center is treated as measuring to the top.
                            // From the bottom it shifts by -elementFromTop; from the top it shifts
                            // by +elementFromTop.
                            return -elementFromTop;

                        }
                        else
                        {




                            return elementFromTop;
                        }
                    }


                }
            }
            catch { }
            return calculated;

        }
        #endregion

        /// <summary>
        /// HalfDepth gives half the block height times tan(slope); FullDepth gives the whole height
        /// times tan(slope); every other mode gives 0. Example: height 0.2 and slope 30° (tan ≈
        /// 0.577) give 0.0577 for half and 0.1155 for full.
        /// </summary>
        public double GetAdditionalOffsetBySlope(double frameHostSlope, double blockHeight)
        {
            if (AdditionalSlopedOffsetType != AdditionalSlopedOffsetType.None)
            {
                switch (AdditionalSlopedOffsetType)
                {
                    case AdditionalSlopedOffsetType.HalfDepth:
                        return blockHeight / 2 * DoubleUtilities.SafeTan(frameHostSlope);
                    case AdditionalSlopedOffsetType.FullDepth:
                        return blockHeight * DoubleUtilities.SafeTan(frameHostSlope);

                }
            }

            return 0;
        }


        /// <summary>
        /// Same rule as the height overload, but the depth is taken from the family symbol: the B
        /// dimension when rotate90 is set, H otherwise.
        /// </summary>
        public double GetAdditionalOffsetBySlope(double frameHostSlope, FamilySymbol fs, bool rotate90)
        {
            if (AdditionalSlopedOffsetType != AdditionalSlopedOffsetType.None)
            {
                switch (AdditionalSlopedOffsetType)
                {
                    case AdditionalSlopedOffsetType.HalfDepth:
                        if (rotate90)
                            return FramingBeamUtils.GetB(fs) / 2 * DoubleUtilities.SafeTan(frameHostSlope);
                        else
                            return FramingBeamUtils.GetH(fs) / 2 * DoubleUtilities.SafeTan(frameHostSlope);
                    case AdditionalSlopedOffsetType.FullDepth:
                        if (rotate90)
                            return FramingBeamUtils.GetB(fs) * DoubleUtilities.SafeTan(frameHostSlope);
                        else
                            return FramingBeamUtils.GetH(fs) * DoubleUtilities.SafeTan(frameHostSlope);

                }
            }

            return 0;
        }
        #endregion


        #region Conversions





        //don't use as extension since make problems
        public double RecalculateOffsetByCalculationType(double offset, double frameHostSlope)
        {

            // Turns an offset given in the chosen calculation type into an offset along the slope.
            // A vertical offset is divided by sin(slope), but only when the sine is non-zero; a
            // horizontal offset is divided by cos(slope). Example: offset 1 at 30° gives 2
            // vertically or about 1.155 horizontally. Otherwise the offset is returned unchanged.
            if (OffsetCalculationType.IsVertical() && !DoubleUtilities.SafeSin(frameHostSlope).IsZero())
            {

                return offset / DoubleUtilities.SafeSin(frameHostSlope);
            }
            if (OffsetCalculationType.IsHorizontal())
            {
                return offset / DoubleUtilities.SafeCos(frameHostSlope);
            }

            return offset;
        }

        /// <summary>
        /// The inverse of RecalculateOffsetByCalculationType: it multiplies by the same sine or
        /// cosine. Example: 2 along a 30° slope becomes 1 when vertical. A round trip returns the
        /// starting value whenever the divisor is non-zero.
        /// </summary>
        public double ConvertOffsetBySlopeToOffsetCalculationType(double offsetBySlope, double frameHostSlope)
        {
            if (OffsetCalculationType.IsVertical() && !DoubleUtilities.SafeSin(frameHostSlope).IsZero())
            {
                return offsetBySlope * DoubleUtilities.SafeSin(frameHostSlope); ;
            }
            if (OffsetCalculationType.IsHorizontal())
            {
                return offsetBySlope * DoubleUtilities.SafeCos(frameHostSlope); ;
            }

            return offsetBySlope;
        }
        #endregion
    }
}
