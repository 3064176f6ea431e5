using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.UI.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A node of the configuration tree: one rule, or the rules of one category and group, each on its own tab
    /// (InnerMeasureRules, in tab order; the first is the node's Model).
    /// </summary>
    public class MeasureRuleWrapper : ModelWrapper<MeasureRule>
    {
        public MeasureRuleWrapper(MeasureRule model, bool displayFullTextNoteSettings) : base(model)
        {
            DisplayFullTextNoteSettings = displayFullTextNoteSettings;
        }

        public MeasureRuleWrapper(List<MeasureRule> rules, bool displayFullTextNoteSettings) : this(rules.First(), displayFullTextNoteSettings)
        {
            InnerMeasureRules = rules.Select(r => new MeasureRuleWrapper(r, displayFullTextNoteSettings)).ToList();
        }

        public bool DisplayFullTextNoteSettings { get; }

        public string DisplayName => Model.DisplayName ?? Model.Name;

        public List<MeasureRuleWrapper> InnerMeasureRules { get; }

        public void AddRule(MeasureRule rule) => InnerMeasureRules?.Add(new MeasureRuleWrapper(rule, DisplayFullTextNoteSettings));

        public void RemoveRule(MeasureRule rule) => InnerMeasureRules?.RemoveAll(x => x.Model == rule);

        public List<MeasureRule> GetRules() => InnerMeasureRules?.Select(x => x.Model).ToList() ?? new List<MeasureRule> { Model };
    }
}
