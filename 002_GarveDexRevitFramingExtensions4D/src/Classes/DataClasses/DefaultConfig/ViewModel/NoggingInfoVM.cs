using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of one row of noggings in the configuration dialog: shows the settings of its NoggingInfo as rule
    /// parameters (its switches, its type with width and depth, and its two arrays) and writes them back. Rows are
    /// numbered from 1.
    /// </summary>
    public class NoggingInfoVM : RuleParameterProviderBase
    {
        public NoggingInfo _base1;

        private readonly ConfigurationType _ct;

        private readonly CommonTypeInfoBaseVM _typeVm;

        public int Index { get; set; }

        /// <summary>The custom join (the type of the nogging) that a nogging block shows beside these settings.</summary>
        public RuleParameterExtended RpCustomJoin { get; set; }

        public NoggingInfoVM(NoggingInfo noggingInfo, ConfigurationType ct, TypeOfNogging typeOfNogging, int index, TypesFilter typesFilter)
        {
            _base1 = noggingInfo;
            _ct = ct;
            Index = index;
            _typeVm = new CommonTypeInfoBaseVM(noggingInfo, typesFilter, ct);
            GroupName = typeOfNogging.ToString();
            StudsType = typeOfNogging == TypeOfNogging.VerticalNogging ? StudType.VerticalNoggingStud
                : typeOfNogging == TypeOfNogging.VerticalFreeNogging ? StudType.VerticalFreeNoggingStud
                : StudType.NoggingStud;
        }

        public virtual void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isCustomNoggingBlock = false)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter("insertNoggings_Rule", GetInsertNoggingsCaption(), _base1.InsertNoggings),
                RuleParameterExtended.CreateEnumParameter("BayType", FramingLocalizationUtils.GetString("globalCaptionBayType"), _base1.BayType),
                RuleParameterExtended.CreateBooleanParameter("ruleUseShortNoggings", FramingLocalizationUtils.GetString("globalCaptionUseShortNoggings"), _base1.UseShortNoggings),
                RuleParameterExtended.CreateBooleanParameter("rotateBySlope", FramingLocalizationUtils.GetString("globalCaptionRotateBySlope"), _base1.RotateBySlope)
            };
            _typeVm.CreateRuleParameters(RuleParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct), true, false,
                GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct), _base1.GroupName, true);
            RuleParameters.Add(_base1.Array1.CreateRuleParameters(StudsType, _base1.RotateBySlope, doc, lengthFormat, ct, "1"));
            RuleParameters.Add(_base1.Array2.CreateRuleParameters(StudsType, _base1.RotateBySlope, doc, lengthFormat, ct, "2"));
            RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy); // the configuration's tabs: no window hooks them
        }

        /// <summary>The rows for the configuration type the tab was made for.</summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
            => CreateRuleParameters(doc, "", beamCache, _ct, mt);

        public void UpdateFromRuleParameters(Document doc)
        {
            _base1.InsertNoggings = RuleParameters.UpdateBoolean("insertNoggings_Rule", _base1.InsertNoggings);
            _base1.BayType = GetBayType();
            _base1.UseShortNoggings = RuleParameters.UpdateBoolean("ruleUseShortNoggings", _base1.UseShortNoggings);
            _base1.RotateBySlope = RuleParameters.UpdateBoolean("rotateBySlope", _base1.RotateBySlope);
            _typeVm.UpdateFromRuleParameters(RuleParameters, doc, false, _base1.GroupName);
            _base1.Array1.UpdateFromRuleParameters(RuleParameters, doc, "1");
            _base1.Array2.UpdateFromRuleParameters(RuleParameters, doc, "2");
        }

        public BayType GetBayType() => RuleParameters.UpdateEnum("BayType", _base1.BayType);

        /// <summary>
        /// Noggings that are not inserted can't be set; a type chosen brings its width and depth; an array's rows that
        /// follow its direction (offset, spacing, number, rows built in place) can be set only while it has one, as
        /// <see cref="ArrayNoggings.CreateRuleParameters"/> makes them.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name == "insertNoggings_Rule")
            {
                foreach (var name in new[] { "BayType", "ruleUseShortNoggings", "rotateBySlope", _base1.GroupName + "ruleBeamType", "ArrayN1", "ArrayN2" })
                    RuleParameters.SetReadOnlyForParameter(name, !rp.GetValueBoolean());
            }
            else if (sender is RuleParameterExtended direction && direction.Name?.StartsWith("ruleArrayType") == true)
            {
                var index = direction.Name.Substring("ruleArrayType".Length);
                foreach (var name in new[] { "ruleArrayOffset", "ruleArraySpacing", "ruleArrayNumber", "ruleBuildInPlaceFromBottom", "ruleBuildInPlaceFromTop" })
                    (RuleParameters.FindParameter("ArrayN" + index) as RuleParameterGroup)?.GroupParameters
                        .SetReadOnlyForParameter(name + index, direction.GetValueString() == nameof(ArrayFromTopBottom.None));
            }
            else if (sender is RuleParameterExtended typeRow)
                _typeVm.PropertyChanged(typeRow, null, RuleParameters, _base1.GroupName);
        }

        public string GetInsertNoggingsCaption()
            => FramingLocalizationUtils.GetString("globalCaptionInsertNoggings") + GetRomanNumberFromIndexSkipFirst(Index);

        /// <summary>The roman number of the index ("" for 0 and less).</summary>
        public static string GetRomanNumberFromIndex(int index)
        {
            var roman = "";
            var values = new[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            var numerals = new[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            for (var i = 0; i < values.Length; i++)
            {
                for (; index >= values[i]; index -= values[i])
                    roman += numerals[i];
            }

            return roman;
        }

        /// <summary>" " and the roman number of the index, to follow a caption; "" for the first (1).</summary>
        public static string GetRomanNumberFromIndexSkipFirst(int index)
            => index <= 1 ? "" : " " + GetRomanNumberFromIndex(index);
    }
}
