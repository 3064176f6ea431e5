using System;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types
{
    /// <summary>
    /// The rows of a group's framing type in the configuration dialog: the type (a list of the document's types that
    /// the family filter passes; its value the type's unique id), its width and its depth. The rows are named after
    /// the group, or the prefix given ("CommonTypeInfoBaseruleBeamType", "...ruleWidth", "...ruleDepth"); a type
    /// chosen brings its own width (b) and depth (h).
    /// </summary>
    public class CommonTypeInfoBaseVM
    {
        private readonly CommonTypeInfoBase _typeInfo;
        private Document _doc;

        public CommonTypeInfoBaseVM(CommonTypeInfoBase typeInfo, TypesFilter typesFilter, ConfigurationType ct)
        {
            _typeInfo = typeInfo;
        }

        /// <summary>
        /// Adds the type, width and depth rows. The list offers the types the filter passes; where the filter is not
        /// strict, the type the configuration names is offered too.
        /// </summary>
        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, string lengthFormat,
            BeamTypesCahce beamCache, ElementFilter familyFilter, bool withSize, bool readOnly, bool strictByFilter, string groupName, bool withDepth)
        {
            _doc = doc;
            var group = groupName ?? _typeInfo.GroupName;
            ruleParameters.Add(CreateTypeRow(_typeInfo, doc, familyFilter, strictByFilter, group));
            ruleParameters.Add(RuleParameterExtended.CreateLength(doc, group + "ruleWidth",
                FramingLocalizationUtils.GetString("globalCaptionWidth"), _typeInfo.Width, lengthFormat, group: group));
            ruleParameters.Add(RuleParameterExtended.CreateLength(doc, group + "ruleDepth",
                FramingLocalizationUtils.GetString("globalCaptionDepth"), _typeInfo.Depth, lengthFormat, group: group));
        }

        /// <summary>
        /// The type row of a group: the document's types that the filter passes (all of them without a filter), and
        /// the group's own type too unless strict; its value the unique id of the type chosen.
        /// </summary>
        public static RuleParameterExtended CreateTypeRow(CommonTypeInfoBase typeInfo, Document doc, ElementFilter familyFilter, bool strictByFilter, string group)
        {
            var current = typeInfo.GetDefaultSymbol(doc, typeInfo.Width);
            var collector = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol));
            var types = (familyFilter == null ? collector : collector.WherePasses(familyFilter)).Cast<FamilySymbol>().ToList();
            if (!strictByFilter && current != null && !types.Contains(current))
                types.Add(current);

            var typeRow = new RuleParameterExtended
            {
                Name = group + "ruleBeamType",
                Caption = FramingLocalizationUtils.GetString("globalCaptionBeamType"),
                ValueString = current?.UniqueId ?? typeInfo.TypeUID,
                Group = group,
                ComboBoxRevitVMDataContext = new ComboBoxRevitVM()
            };
            typeRow.ComboBoxRevitVMDataContext.SetItems(types.Select(x => Tuple.Create(x.Name, x.FamilyName, x.UniqueId)).ToList());
            typeRow.ComboBoxRevitVMDataContext.SetSelectedItem(typeRow.ValueString);
            return typeRow;
        }

        /// <summary>Takes the type chosen in the group's type row: its unique id, type name and family name, by which <see cref="CommonTypeInfoBase.GetDefaultSymbol"/> finds it.</summary>
        public static void ReadTypeRow(ObservableCollectionEx<RuleParameterExtended> ruleParameters, CommonTypeInfoBase typeInfo, Document doc, string group)
        {
            if (doc.GetElement(ruleParameters.FindParameter(group + "ruleBeamType")?.ValueString ?? "") is FamilySymbol chosen)
            {
                typeInfo.TypeUID = chosen.UniqueId;
                typeInfo.TypeName = chosen.Name;
                typeInfo.TypeFamilyName = chosen.FamilyName;
            }
        }

        /// <summary>The preview of the group's type (its picture in the document, where it has one).</summary>
        public void CreateTypePreviewRuleParameter(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, ConfigurationType ct)
        {
            ruleParameters.Add(new RuleParameterExtended
            {
                Name = _typeInfo.GroupName + "ruleTypePreview",
                ValueObject = _typeInfo.GetDefaultSymbol(doc, _typeInfo.Width)?.GetPreviewImage(new System.Drawing.Size(96, 96))
            });
        }

        /// <summary>Takes the type chosen (its id and names) and the width and depth of the rows.</summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc,
            bool withDepthByCore = false, string groupName = null)
        {
            var group = groupName ?? _typeInfo.GroupName;
            ReadTypeRow(ruleParameters, _typeInfo, doc, group);
            _typeInfo.Width = ruleParameters.UpdateDoubleLength(group + "ruleWidth", doc, _typeInfo.Width);
            _typeInfo.Depth = ruleParameters.UpdateDoubleLength(group + "ruleDepth", doc, _typeInfo.Depth);
        }

        /// <summary>A type chosen in the group's type row sets the width and depth rows to its section (in the rows' document when none is given).</summary>
        public void PropertyChanged(RuleParameterExtended rp, Document doc, ObservableCollectionEx<RuleParameterExtended> ruleParameters,
            string groupName = null)
        {
            var group = groupName ?? _typeInfo.GroupName;
            doc = doc ?? _doc;
            if (rp.Name != group + "ruleBeamType" || !(doc?.GetElement(rp.ValueString ?? "") is FamilySymbol chosen))
                return;

            rp.ComboBoxRevitVMDataContext?.SetSelectedItem(rp.ValueString);
            ruleParameters.FindParameter(group + "ruleWidth")?.SetValueDoubleLength(doc, FramingBeamUtils.GetB(chosen));
            ruleParameters.FindParameter(group + "ruleDepth")?.SetValueDoubleLength(doc, FramingBeamUtils.GetH(chosen));
        }
    }
}
