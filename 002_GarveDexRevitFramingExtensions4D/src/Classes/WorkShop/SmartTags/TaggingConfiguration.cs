/*
 * Holds a named tagging setup, identified by a GUID, whose list of TaggingRule objects is keyed by
 * Category and GroupId, and keeps that list up to date in place. CreateDefault builds a fixed rule
 * set and then passes it through AddNewTaggingCategories, the same top-up that can be run on
 * configurations that already exist. SetDefaultRuleTabNames gives numbered labels to rules with no
 * display name. RemoveHostedPointBasedDetailsTaggingRule rewrites the GroupId 3 rules across a
 * list of configurations. Apart from SetDefaultRuleTabNames, these methods expect TaggingRules to
 * be non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Autodesk.Revit.DB;

using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Config;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    [Serializable]
    public class TaggingConfiguration : IConfiguration
    {
        /// <summary>
        /// Stays null until the TaggingRules setter is called. SetDefaultRuleTabNames checks for
        /// that, but the static methods read it without checking.
        /// </summary>
        List<TaggingRule> _taggingRules;

        public string Name { get; set; }

        /// <summary>
        /// This is a read-only alias of Name and is left out of XML, so only Name is stored.
        /// </summary>
        [XmlIgnore]
        public string ConfigurationName
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Every new instance gets a fresh GUID. On XML load, the stored value is assigned after
        /// construction and replaces it.
        /// </summary>
        public Guid ID { get; set; } = System.Guid.NewGuid();

        public List<TaggingRule> TaggingRules
        {
            get { return _taggingRules; }
            set { _taggingRules = value; }
        }

        /// <summary>
        /// Numbers the rules that have no display name, one counter per bucket of rules that share
        /// a category and group. Rules that already have a name are never changed.
        /// </summary>
        public void SetDefaultRuleTabNames()
        {
            if (_taggingRules != null)
            {
                // If every rule already has a name, the method changes nothing.
                if (_taggingRules.Any(x => string.IsNullOrWhiteSpace(x.DisplayName)))
                {
                    // The bucket key is the text of Category followed by the text of GroupId, with
                    // no separator. For example, Category -1 with GroupId 1 gives the key "-11".
                    var grouped = _taggingRules.GroupBy(x => $"{x.Category}{x.GroupId}");
                    foreach (var g in grouped)
                    {
                        // The counter restarts for each bucket and goes up only when a rule is
                        // named. A bucket holding "A", "", "" ends up as "A", "Tag 1", "Tag 2".
                        int id = 1;
                        g.ForEachExt(x => { x.DisplayName = string.IsNullOrEmpty(x.DisplayName)? "Tag " + id++ : x.DisplayName; });
                    }
                }
            }
        }

        /// <summary>
        /// For every configuration this removes all rules with GroupId 3. If no GroupId 1 rule has
        /// a tag family set, each removed rule that has one is cloned as GroupId 1 and placed at
        /// the front of the list. Every configuration must have a non-null TaggingRules list.
        /// </summary>
        public static void RemoveHostedPointBasedDetailsTaggingRule(List<TaggingConfiguration> lists)
        {
            for (int i = 0; i < lists.Count; i++)
            {
                TaggingConfiguration config = lists[i];
                // The host rule is looked up once, before anything is removed. So whenever no
                // GroupId 1 rule has a family, every GroupId 3 rule that has one is cloned, not
                // just the first.
                TaggingRule hostRule = config.TaggingRules.FirstOrDefault(x => x.GroupId == 1 && x.HasAnyTagFamilySet());
                List<TaggingRule> newRecords = new List<TaggingRule>();
                // Walking backwards means RemoveAt never moves an index that has not been visited
                // yet.
                for (int y = config.TaggingRules.Count - 1; y >= 0; y--)
                {
                    TaggingRule rule = config.TaggingRules[y];
                    if (rule.GroupId == 3)
                    {
                        TaggingRule newRule = null;
                        if (rule.HasAnyTagFamilySet() && hostRule == null)
                        {
                            newRule = rule.Clone() as TaggingRule;
                            newRule.GroupId = 1;
                            // Because the walk runs backwards, inserting at 0 keeps the clones in
                            // their original relative order.
                            newRecords.Insert(0, newRule);
                        }
                        config.TaggingRules.RemoveAt(y);
                    }
                }
                // Example: [A(1, no family), B(3, family), C(2), D(3, family)] becomes [B', D', A,
                // C].
                config.TaggingRules.InsertRange(0,newRecords);
            }
        }
        
        /// <summary>
        /// Builds 27 rules. Rules tied to a real category pass -1 as the last constructor argument.
        /// The category-less rules use INVALID with a positive number instead: 1 three times, then
        /// 2, 4 and 6. Most of the isometric and point-based rules are also flagged IsPointBased.
        /// </summary>
        public static TaggingConfiguration CreateDefault(string name = "Default Configuration")
        {
            // The view arrays are created once and the same array instance is shared by every rule
            // built from it.
            ElementViewType[] standardViews = DefaultMeasureConfigurationFactory.GetStandardAvailableViews();
            ElementViewType[] isometricView = new ElementViewType[] { ElementViewType.FormworkView };
            ElementViewType[] pointbasedviews = DefaultMeasureConfigurationFactory.GetPointBasedDetailsAvailableViews();
            ElementViewType[] pointBasedViewsNoPlan = new ElementViewType[] { ElementViewType.FrontView, ElementViewType.FormworkView };
            TaggingConfiguration taggingConfiguration = new TaggingConfiguration()
            {
                Name = name,
                ID = Guid.NewGuid(),
                TaggingRules = new List<TaggingRule>()
                {
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_StructuralFraming, -1),
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_StructuralFraming, -1),
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_StructuralFraming, -1),
                    new TaggingRule(pointbasedviews, (long)BuiltInCategory.INVALID, 1){IsPointBased=true},
                    new TaggingRule(pointbasedviews, (long)BuiltInCategory.INVALID, 1){IsPointBased=true},
                    new TaggingRule(pointbasedviews, (long)BuiltInCategory.INVALID, 1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.INVALID, 2){IsPointBased=true},
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_Walls, -1),
                    new TaggingRule(pointBasedViewsNoPlan, -2000269L, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_Windows, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_Doors, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.INVALID, 4){IsPointBased=true},
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_DuctCurves, -1),
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_PipeCurves, -1),
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_CableTray, -1),
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_Conduit, -1),
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_DuctFitting, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_PipeFitting, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_ConduitFitting, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_CableTrayFitting, -1){IsPointBased=true},
                    new TaggingRule(isometricView, (long)BuiltInCategory.OST_StructuralFoundation, -1){IsPointBased=true},
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_Floors, -1),
                    new TaggingRule(new ElementViewType[] { ElementViewType.FormworkView }, (long)BuiltInCategory.OST_Rooms, -1),
                    new TaggingRule(new ElementViewType[] { ElementViewType.FormworkView }, -2000267L, -1),
                    new TaggingRule(new ElementViewType[] { ElementViewType.FormworkView }, (long)BuiltInCategory.OST_Stairs, -1),
                    new TaggingRule(standardViews, (long)BuiltInCategory.INVALID, 6),
                    new TaggingRule(standardViews, (long)BuiltInCategory.OST_Rebar, -1)
                }
            };
            // Runs the same top-up applied to older configurations, so a new default ends up with
            // 27 + 7 = 34 rules.
            AddNewTaggingCategories(taggingConfiguration);
            return taggingConfiguration;
        }

        /// <summary>
        /// Each batch is guarded by a single marker category. ElectricalFixtures guards the first
        /// three rules and PipeAccessory guards the next four. A second call therefore adds
        /// nothing. If the marker is present but another category in its batch is missing, that
        /// category is not added either.
        /// </summary>
        public static void AddNewTaggingCategories(TaggingConfiguration configuration)
        {
            if (!configuration.TaggingRules.Any(y => y.Category == (long)BuiltInCategory.OST_ElectricalFixtures))
            {
                ElementViewType[] standardViews = DefaultMeasureConfigurationFactory.GetStandardAvailableViews();
                configuration.TaggingRules.Add(new TaggingRule(standardViews, (long)BuiltInCategory.OST_ElectricalFixtures, -1));
                configuration.TaggingRules.Add(new TaggingRule(standardViews, (long)BuiltInCategory.OST_MechanicalEquipment, -1));
                configuration.TaggingRules.Add(new TaggingRule(standardViews, (long)BuiltInCategory.OST_SpecialityEquipment, -1));
            }
            if (!configuration.TaggingRules.Any(y => y.Category == (long)BuiltInCategory.OST_PipeAccessory))
            {
                ElementViewType[] isometricView = new ElementViewType[] { ElementViewType.FormworkView };
                configuration.TaggingRules.Add(new TaggingRule(isometricView, (long)BuiltInCategory.OST_PipeAccessory, -1));
                configuration.TaggingRules.Add(new TaggingRule(isometricView, (long)BuiltInCategory.OST_DuctTerminal, -1));
                configuration.TaggingRules.Add(new TaggingRule(isometricView, (long)BuiltInCategory.OST_DuctAccessory, -1));
                configuration.TaggingRules.Add(new TaggingRule(isometricView, (long)BuiltInCategory.OST_PlumbingFixtures, -1));
            }
        }
    }
}
