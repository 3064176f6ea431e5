/*
 * Builds the dropdown rule parameters stored on a DetailOnVerticalConfig model, and writes the
 * user's choices back into that model as defaults. Init creates RP, RpStudSide, RpPlateSide and
 * RpOriginPoint, so it must run before anything reads them. It first builds the beam type list
 * from the document's types, then the stud and plate side lists, then the origin point list.
 * UpdateDefaultStudsSides is the reverse step: it parses the chosen dropdown values back into enum
 * defaults. The static factories can also be used on their own to build the same dropdowns from a
 * given selected value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using static GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.CommonControls.Filtering;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Ac.Mui;
using GarveDex.ElementExtentions;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class DetailOnVerticalConfigVm
    {
        /// <summary>
        /// Shared with the caller. All Init steps and UpdateDefaultStudsSides change this instance
        /// in place.
        /// </summary>
        readonly DetailOnVerticalConfig _model;

        public DetailOnVerticalConfigVm(DetailOnVerticalConfig model) 
        {
            _model = model;
        }

        public void Init(UIDocument doc, TypesFilter typesFilter)
        {
            // The type cache is built once here and then passed to the beam type rule.
            BeamTypesCahce faceBasedBeams = DefaultSettingsUtilities.InitMaterialClassTypes(doc.Document, false);

            InitBeamTypeRule(doc, faceBasedBeams, typesFilter);

            InitSides();

            InitOriginPoint();
        }

        void InitSides()
        {
            // no support for "from left" outside the steel tool anymore but still keep in config file
            if (!GLOBAL_STATE.IsSteelTool() && _model.DefaultStudSide == OffsetFromType.FromLeft)
            {
                // This remapping runs before the dropdowns are built, so the dropdown starts on
                // the remapped side and the model keeps that value.
                _model.DefaultStudSide = OffsetFromType.FromFrameLeft;
            }
            if (!GLOBAL_STATE.IsSteelTool() && _model.DefaultStudSide == OffsetFromType.FromRight)
            {
                _model.DefaultStudSide = OffsetFromType.FromFrameRight;
            }

            _model.RpStudSide = CreateStudSideRuleParameter(_model.DefaultStudSide);
            _model.RpPlateSide = CreatePlateSideRuleParameter(_model.DefaultPlateSide);
        }

        /// <summary>
        /// The offered keys depend on the tool: left and right faces under the steel tool, frame
        /// left and right under the wood tool, and both flange sides in every case. The selected
        /// value is written as given, without being checked against the keys.
        /// </summary>
        public static RuleParameterExtended CreateStudSideRuleParameter(OffsetFromType selectedValue)
        {
            var result = new RuleParameterExtended();

            result.Name = "rpStudSide";

            result.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnStud");

            if (GLOBAL_STATE.IsSteelTool())
            {
                // Under the steel tool, the open and closed face captions are the ones used for
                // the left and right keys.
                var leftVal = Localization.GetString("globalCaptionLeftFace");
                var rightVal = Localization.GetString("globalCaptionRightFace");

                if (GLOBAL_STATE.IsSteelTool())
                {
                    leftVal = Localization.GetString("globalCaptionOpenFace");
                    rightVal = Localization.GetString("globalCaptionClosedFace");
                }

                result.AddKeyValue(OffsetFromType.FromLeft.ToString(), leftVal, "");
                result.AddKeyValue(OffsetFromType.FromRight.ToString(), rightVal, "");
            }

            if (GLOBAL_STATE.IsWoodTool())
            {
                result.AddKeyValue(OffsetFromType.FromFrameLeft.ToString(), OffsetFromType.FromFrameLeft.GetCaption(StudType.INVALID), "");
                result.AddKeyValue(OffsetFromType.FromFrameRight.ToString(), OffsetFromType.FromFrameRight.GetCaption(StudType.INVALID), "");
            }

            result.AddKeyValue(OffsetFromType.FromExternalFlange.ToString(), OffsetFromType.FromExternalFlange.GetCaption(StudType.INVALID), "");
            result.AddKeyValue(OffsetFromType.FromInternalFlange.ToString(), OffsetFromType.FromInternalFlange.GetCaption(StudType.INVALID), "");

            // The key is the enum name, so UpdateDefaultStudsSides can parse it back with
            // Enum.Parse.
            result.ValueString = selectedValue.ToString();

            result.SetDataType(typeof(string));

            return result;
        }

        /// <summary>
        /// Offers all four plate locations whatever the tool. The keys are enum names, which
        /// matches the parsing in UpdateDefaultStudsSides.
        /// </summary>
        public static RuleParameterExtended CreatePlateSideRuleParameter(InsertLocation selectedValue)
        {
            var result = new RuleParameterExtended()
            {
                Name = "rpPlateSide",
                Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnPlate")
            };

            result.AddKeyValue(InsertLocation.Top.ToString(), InsertLocation.Top.GetCaption(StudType.INVALID), "");
            result.AddKeyValue(InsertLocation.Bottom.ToString(), InsertLocation.Bottom.GetCaption(StudType.INVALID), "");
            result.AddKeyValue(InsertLocation.ExternalFlangeFace.ToString(), InsertLocation.ExternalFlangeFace.GetCaption(StudType.INVALID), "");
            result.AddKeyValue(InsertLocation.InternalFlangeFace.ToString(), InsertLocation.InternalFlangeFace.GetCaption(StudType.INVALID), "");

            result.ValueString = selectedValue.ToString();

            result.SetDataType(typeof(string));

            return result;
        }

        /// <summary>
        /// Fills one rule parameter with both the family symbols and the beam types for steel
        /// material, then chooses the initial selection.
        /// </summary>
        void InitBeamTypeRule(UIDocument doc, BeamTypesCahce faceBasedBeams, TypesFilter typesFilter)
        {
            _model.RP = new RuleParameterExtended();

            _model.RP.Name = "ruleBeamType";

            _model.RP.ValueString = "";

            _model.RP.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();

            _model.RP.ToolTipDescription = "RevitStyle";

            DefaultSettingsUtilities
                .FillBeamTypesWithFamilySymbols(doc.Document,
                typesFilter,
                faceBasedBeams,
                StructuralMaterialType.Steel,
                _model.RP,
                new List<string>(),
                ConfigurationType.NONE,
                false,
                true,
                false);

            DefaultSettingsUtilities
                .FillBeamTypes(doc.Document,
                typesFilter,
                faceBasedBeams,
                StructuralMaterialType.Steel,
                _model.RP,
                new List<string>(),
                ConfigurationType.NONE,
                false,
                true,
                false);

            // With no items, the value stays the empty string set above. Otherwise a non-blank
            // DefaultType that matches some item's TypeUID is kept. A DefaultType naming a type
            // that is not in the list falls back to the first key.
            if (_model.RP.ComboBoxRevitVMDataContext.Items.Count > 0)
            {
                if(!string.IsNullOrWhiteSpace(_model.DefaultType) && 
                    _model.RP.ComboBoxRevitVMDataContext.Items.Any(x => x.TypeUID == _model.DefaultType))
                {
                    _model.RP.ValueString = _model.DefaultType;
                }
                else if(_model.RP.KeyValues.Any())
                {
                    _model.RP.ValueString = _model.RP.KeyValues[0].Key;
                }

                // Syncs the combo box selection with ValueString, so the item shown and the value
                // stored agree.
                _model.RP.ComboBoxRevitVMDataContext.SetSelectedItem(_model.RP.ValueString);
            }

            _model.RP.SetDataType(typeof(string));
        }

        void InitOriginPoint()
        {
            _model.RpOriginPoint = DetailOnVerticalConfigVm.CreateOriginRuleParameter(_model.DefaultOriginPointType);
        }

        /// <summary>
        /// Creates dropdown with items for storing our config.
        /// </summary>
        public static RuleParameterExtended CreateOriginRuleParameter(OriginPointType selectedValue, bool includeStartEnd = false)
        {
            var result = new RuleParameterExtended();

            result.Name = "rpOriginPoint";

            result.Caption = FramingLocalizationUtils.GetString("globalCaptionOriginPoint");

            // On-face origin types are never offered. Without includeStartEnd, every other type
            // except StartAndEndPoint is listed. With it, StartAndEndPoint is listed and
            // StartEndPointCloserToPickedPoint is dropped, so the two never appear together.
            foreach (OriginPointType item in Enum.GetValues(typeof(OriginPointType)))
            {
                if (OriginPointTypeUtils.IsOnPointOnFace(item))
                {
                    continue;
                }

                if (item != OriginPointType.StartAndEndPoint || includeStartEnd)
                {
                    if (!includeStartEnd || item != OriginPointType.StartEndPointCloserToPickedPoint)
                    {
                        result.AddKeyValue(item.ToString(), OriginPointTypeUtils.GetCaption(item), "");
                    }
                }
            }

            // Sorting by caption makes the display order follow the localized text rather than the
            // enum order.
            result.KeyValues = result.KeyValues.OrderBy(x => x.Value).ToList();

            result.ValueString = selectedValue.ToString();

            result.SetDataType(typeof(string)); 

            return result;
        }

        /// <summary>
        /// Stores the values selected in the stud side, plate side and origin point dropdowns as defaults.
        /// </summary>
        public void UpdateDefaultStudsSides()
        {
            try
            {
                // Each of the three parses has its own try block. An empty or unknown value
                // therefore leaves only that one default unchanged, while the others still update.
                _model.DefaultStudSide = (OffsetFromType)Enum.Parse(typeof(OffsetFromType), _model.RpStudSide.GetValueString());
            }
            catch
            {
            }

            try
            {
                _model.DefaultPlateSide = (InsertLocation)Enum.Parse(typeof(InsertLocation), _model.RpPlateSide.GetValueString());
            }
            catch
            {
            }

            try
            {
                _model.DefaultOriginPointType = (OriginPointType)Enum.Parse(typeof(OriginPointType), _model.RpOriginPoint.GetValueString());
            }
            catch
            {
            }

        }
    }   
}
