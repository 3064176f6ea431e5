/*
 * Holds one tagging rule: a category or a view-rule group id, one TaggingDetails entry per view
 * type, and a lazily created CommonSettings that points back at the rule. The first non-null
 * assignment of TaggingDetails fills each detail's localized option lists for preferred position
 * and tag overlap. For rebar, SetupMultiRebarAnnotation switches those lists and the offered tag
 * types between single-rebar and multi-rebar-annotation mode. FilterParameterCategory resolves and
 * caches the element category used for parameter filtering, from the chosen tag family or from a
 * factory default. TaggingRuleTagTypesList always puts a "-1" entry first, which stands for no tag
 * family.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Common.Enums;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingRule : IRuleTaggingMeasure, ICloneable
    {
        /// <summary>
        /// Pairs two BuiltInCategory values. FilterParameterCategory matches a tag family symbol's
        /// category against the values and takes the key as the element category, so keys are
        /// element categories and values are tag categories. GetCategoryTagFromCategory reads it in
        /// the other direction. Every key must be unique, or the static initializer throws when the
        /// type is first used.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        private static Dictionary<BuiltInCategory, BuiltInCategory> AvailableTagAndElementCategoryPairs = new Dictionary<BuiltInCategory, BuiltInCategory>()
        {
              {(BuiltInCategory)(-2008000L), (BuiltInCategory)(-2008003L)},
              {(BuiltInCategory)(-2001320L), (BuiltInCategory)(-2005015L)},
                { (BuiltInCategory)(-2000011L), (BuiltInCategory)(-2005011L) },
              {(BuiltInCategory)(-2000269L),(BuiltInCategory)(-2000270L)},
              {(BuiltInCategory)(-2000014L),(BuiltInCategory)(-2000450L)},
              {(BuiltInCategory)(-2000023L),(BuiltInCategory)(-2000460L)},
                { (BuiltInCategory)(-2001330L), (BuiltInCategory)(-2005018L) },
              {(BuiltInCategory)(-2008044L), (BuiltInCategory)(-2008047L) },
              {(BuiltInCategory)(-2008130L), (BuiltInCategory)(-2008131L) },
              {(BuiltInCategory)(-2008132L), (BuiltInCategory)(-2008133L) },

              {(BuiltInCategory)(-2008010L), (BuiltInCategory)(-2008061L) },
              {(BuiltInCategory)(-2008049L), (BuiltInCategory)(-2008060L) },
              {(BuiltInCategory)(-2008128L), (BuiltInCategory)(-2008129L) },
              {(BuiltInCategory)(-2008126L), (BuiltInCategory)(-2008127L) },

              {(BuiltInCategory)(-2001300L), (BuiltInCategory)(-2005019L)},
              {(BuiltInCategory)(-2000032L), (BuiltInCategory)(-2005026L)},

              {(BuiltInCategory)(-2000160L),(BuiltInCategory)(-2000480L)},

              {(BuiltInCategory)(-2000267L),(BuiltInCategory)(-2000268L) },
              {(BuiltInCategory)(-2000120L),(BuiltInCategory)(-2005023L) },
              {(BuiltInCategory)(-2009000L),(BuiltInCategory)(-2009020L) },

              {(BuiltInCategory)(-2000151L), (BuiltInCategory)(-2005013L) },
              {(BuiltInCategory)(-2001060L), (BuiltInCategory)(-2005004L) },
              {(BuiltInCategory)(-2001140L), (BuiltInCategory)(-2005009L) },
              {(BuiltInCategory)(-2001350L), (BuiltInCategory)(-2005014L) },

              {(BuiltInCategory)(-2008055L), (BuiltInCategory)(-2008056L) },
              {(BuiltInCategory)(-2008013L), (BuiltInCategory)(-2008014L) },
              {(BuiltInCategory)(-2008016L), (BuiltInCategory)(-2008017L) },
              {(BuiltInCategory)(-2001160L), (BuiltInCategory)(-2005010L) },
              {(BuiltInCategory)(-2009030L), (BuiltInCategory)(-2009040L) },
              {(BuiltInCategory)(-2001360L), (BuiltInCategory)(-2005021L) },
              {(BuiltInCategory)(-2008081L), (BuiltInCategory)(-2008082L) },
              {(BuiltInCategory)(-2008099L), (BuiltInCategory)(-2008100L) },
              {(BuiltInCategory)(-2008087L), (BuiltInCategory)(-2008088L) },
              {(BuiltInCategory)(-2001180L), (BuiltInCategory)(-2005017L) },
              {(BuiltInCategory)(-2001260L), (BuiltInCategory)(-2005016L) },
              {(BuiltInCategory)(-2008075L), (BuiltInCategory)(-2008076L) },
              {(BuiltInCategory)(-2008083L), (BuiltInCategory)(-2008084L) },
              {(BuiltInCategory)(-2001120L), (BuiltInCategory)(-2005008L) },
              {(BuiltInCategory)(-2001040L), (BuiltInCategory)(-2005003L) },
              {(BuiltInCategory)(-2000170L), (BuiltInCategory)(-2005012L) },
              {(BuiltInCategory)(-2008085L), (BuiltInCategory)(-2008086L) },
              {(BuiltInCategory)(-2001354L), (BuiltInCategory)(-2001355L) },
              {(BuiltInCategory)(-2008077L), (BuiltInCategory)(-2008078L) },
              {(BuiltInCategory)(-2008079L), (BuiltInCategory)(-2008080L) },
              {(BuiltInCategory)(-2001000L), (BuiltInCategory)(-2005001L) },
              {(BuiltInCategory)(-2000080L), (BuiltInCategory)(-2005006L) },
              {(BuiltInCategory)(-2006131L), (BuiltInCategory)(-2006171L) },
              {(BuiltInCategory)(-2008203L), (BuiltInCategory)(-2008204L) },
              {(BuiltInCategory)(-2003400L), (BuiltInCategory)(-2003405L) },
              {(BuiltInCategory)(-2008212L), (BuiltInCategory)(-2008213L) },
              {(BuiltInCategory)(-2000038L), (BuiltInCategory)(-2005002L) },
              {(BuiltInCategory)(-2008193L), (BuiltInCategory)(-2008194L) },
              {(BuiltInCategory)(-2006241L), (BuiltInCategory)(-2006243L) },
              {(BuiltInCategory)(-2000340L), (BuiltInCategory)(-2005025L) },
              {(BuiltInCategory)(-2006133L), (BuiltInCategory)(-2006173L) },
              {(BuiltInCategory)(-2008050L), (BuiltInCategory)(-2008048L) },
              {(BuiltInCategory)(-2006130L), (BuiltInCategory)(-2006170L) },
              {(BuiltInCategory)(-2001100L), (BuiltInCategory)(-2005007L) },
              {(BuiltInCategory)(-2008039L), (BuiltInCategory)(-2008057L) },
              {(BuiltInCategory)(-2008037L), (BuiltInCategory)(-2008038L) },
              {(BuiltInCategory)(-2008122L), (BuiltInCategory)(-2008155L) },
              {(BuiltInCategory)(-2009003L), (BuiltInCategory)(-2009021L) },
              {(BuiltInCategory)(-2008123L), (BuiltInCategory)(-2008153L) },

            { (BuiltInCategory)(-2009009L), (BuiltInCategory)(-2009011L) },

            { (BuiltInCategory)(-2006135L), (BuiltInCategory)(-2006175L) },

            { (BuiltInCategory)(-2009016L), (BuiltInCategory)(-2009022L) },

            { (BuiltInCategory)(-2009060L), (BuiltInCategory)(-2009061L) },

            { (BuiltInCategory)(-2008208L), (BuiltInCategory)(-2008209L) },

            { (BuiltInCategory)(-2003200L), (BuiltInCategory)(-2005020L) },

            { (BuiltInCategory)(-2000035L), (BuiltInCategory)(-2000266L) },

            { (BuiltInCategory)(-2009017L), (BuiltInCategory)(-2009023L) },

            { (BuiltInCategory)(-2006271L), (BuiltInCategory)(-2006273L) },

            { (BuiltInCategory)(-2006138L), (BuiltInCategory)(-2006178L) },

            { (BuiltInCategory)(-2000126L), (BuiltInCategory)(-2000133L) },

            { (BuiltInCategory)(-2008124L), (BuiltInCategory)(-2008154L) },

            { (BuiltInCategory)(-2006274L), (BuiltInCategory)(-2006276L) },

            { (BuiltInCategory)(-2002000L), (BuiltInCategory)(-2005028L) },

            { (BuiltInCategory)(-2003600L), (BuiltInCategory)(-2000485L) },

            { (BuiltInCategory)(-2001220L), (BuiltInCategory)(-2001221L) },

            { (BuiltInCategory)(-2000171L), (BuiltInCategory)(-2005032L) },

            { (BuiltInCategory)(-2001046L), (BuiltInCategory)(-2001048L) },
            { (BuiltInCategory)(-2001049L), (BuiltInCategory)(-2001051L) },
            { (BuiltInCategory)(-2001055L), (BuiltInCategory)(-2001057L) },
            { (BuiltInCategory)(-2001058L), (BuiltInCategory)(-2001061L) },

            { (BuiltInCategory)(-2001039L), (BuiltInCategory)(-2001042L) },
            { (BuiltInCategory)(-2001052L), (BuiltInCategory)(-2001054L) },
            { (BuiltInCategory)(-2001043L), (BuiltInCategory)(-2001045L) },
            { (BuiltInCategory)(-2001036L), (BuiltInCategory)(-2001038L) },
            { (BuiltInCategory)(-2001370L), (BuiltInCategory)(-2001064L) },

            { (BuiltInCategory)(-2000100L), (BuiltInCategory)(-2001063L) },

            { (BuiltInCategory)(-2006261L), (BuiltInCategory)(-2006282L) },

            { (BuiltInCategory)(-2000180L), (BuiltInCategory)(-2001068L) },

            { (BuiltInCategory)(-2008234L), (BuiltInCategory)(-2008235L) },

            {  (BuiltInCategory)(-2008232L),  (BuiltInCategory)(-2008233L) }
        };

        /// <summary>
        /// Both start null. TaggingDetails stays null until it is assigned, and CommonSettings is
        /// created on first read.
        /// </summary>
        private TaggingDetails[] _taggingDetails = null;
        private CommonSettings _commonSettings = null;

        [XmlIgnore, IgnoreDataMember]
        public string DisplayName { get { return _displayName; } set { _displayName = value; } }
        private string _displayName = "";

        /// <summary>
        /// Initialize assigns a fresh Guid again, so every constructor call ends up with a new ID
        /// whatever this initializer produced.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Cache for FilterParameterCategory. INVALID means not resolved yet, so the getter tries
        /// to resolve it again on the next read.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        private BuiltInCategory _filterParameterCategory = BuiltInCategory.INVALID;

        /// <summary>
        /// Backing field for Category. SetupMultiRebarAnnotation reads this field directly, and the
        /// other methods go through the property.
        /// </summary>
        private long category = (long)BuiltInCategory.INVALID;



        /// <summary>
        /// The init chain run by the TaggingDetails setter reads Category, GroupId and
        /// CommonSettings, so Category and GroupId must be set before the details are assigned.
        /// </summary>
        public TaggingRule(ElementViewType[] elementViewTypes, long category = (long)BuiltInCategory.INVALID, int groupId = -1)
        {
            Category = category;


            GroupId = groupId;

            // This is the first non-null assignment, so the setter also fills the position lists,
            // applies the multi-rebar flag and runs SetupMultiRebarAnnotation.
            TaggingDetails = elementViewTypes.Select(v => new TaggingDetails() { ViewType = v }).ToArray();


            // Creates a new ID and fills the position lists a second time, for all details this
            // time, including the Operator one.
            Initialize();
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares the TaggingDetails array and the
        /// CommonSettings instance with the original, and that CommonSettings still belongs to the
        /// original rule.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the category-based visibility from IsRuleVerticalOffsetByElementFaceVisibility to
        /// every detail's preferred position. It needs to be run again after Category or GroupId
        /// changes.
        /// </summary>
        public void SetTagElementFaceOffsetVisibility()
        {
            TaggingDetails.ForEachExt(x =>
            {
                x.PreferredPosition.VerticalOffsetByElementFaceVisibility = IsRuleVerticalOffsetByElementFaceVisibility();
            });
        }

        /// <summary>
        /// Localized caption for the category. A category with no case here, such as
        /// OST_StructuralColumns, falls to the default and shows as undefined.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                switch ((BuiltInCategory)this.Category)
                {
                    case BuiltInCategory.OST_StructuralFraming:
                        return Localization.GetString("globalCaptionStructuralFraming");
                    case BuiltInCategory.OST_Walls:
                        return Localization.GetString("globalCaptionWalls");
                    case BuiltInCategory.OST_Parts:
                        return Localization.GetString("globalCaptionParts");
                    case BuiltInCategory.OST_Windows:
                        return Localization.GetString("globalCaptionWindows");
                    case BuiltInCategory.OST_Doors:
                        return Localization.GetString("globalCaptionDoors");
                    case BuiltInCategory.OST_DuctCurves:
                        return Localization.GetString("globalCaptionDucts");
                    case BuiltInCategory.OST_PipeCurves:
                        return Localization.GetString("globalCaptionPipeCurves");
                    case BuiltInCategory.OST_CableTray:
                        return Localization.GetString("globalCaptionCableTrays");
                    case BuiltInCategory.OST_Conduit:
                        return Localization.GetString("globalCaptionConduits");
                    case BuiltInCategory.OST_DuctFitting:
                        return Localization.GetString("globalCaptionDuctFittings");
                    case BuiltInCategory.OST_PipeFitting:
                        return Localization.GetString("globalCaptionPipeFittings");
                    case BuiltInCategory.OST_ConduitFitting:
                        return Localization.GetString("globalCaptionConduitFittings");
                    case BuiltInCategory.OST_CableTrayFitting:
                        return Localization.GetString("globalCaptionCableTrayFittings");
                    case BuiltInCategory.OST_StructuralFoundation:
                        return Localization.GetString("globalCaptionStructuralFoundations");
                    case BuiltInCategory.OST_Floors:
                        return Localization.GetString("globalCaptionFloors");
                    case BuiltInCategory.OST_Rooms:
                        return Localization.GetString("globalCaptionRooms");
                    case BuiltInCategory.OST_Assemblies:
                        return Localization.GetString("globalCaptionAssemblies");
                    case BuiltInCategory.OST_Stairs:
                        return Localization.GetString("globalCaptionStairs");
                    case BuiltInCategory.OST_Rebar:
                        return Localization.GetString("globalCaptionRebar");
                    case BuiltInCategory.OST_ElectricalFixtures:
                        return Localization.GetString("globalCaptionElectricalFixtures");
                    case BuiltInCategory.OST_MechanicalEquipment:
                        return Localization.GetString("globalCaptionMechanicalEquipment");
                    case BuiltInCategory.OST_SpecialityEquipment:
                        return Localization.GetString("globalCaptionSpecialityEquipment");
                    case BuiltInCategory.OST_PipeAccessory:
                        return Localization.GetString("globalCaptionPipeAccessory");
                    case BuiltInCategory.OST_DuctTerminal:
                        return Localization.GetString("globalCaptionDuctTerminal");
                    case BuiltInCategory.OST_DuctAccessory:
                        return Localization.GetString("globalCaptionDuctAccessory");
                    case BuiltInCategory.OST_PlumbingFixtures:
                        return Localization.GetString("globalCaptionPlumbingFixtures");
                    // Group rules carry no category, so for them the caption comes from GroupId.
                    case BuiltInCategory.INVALID:
                        switch ((ViewRuleGroupId)GroupId)
                        {
                            case ViewRuleGroupId.Surface_Forms:
                                return Localization.GetString("globalCaptionFaceBasedElements");
                            case ViewRuleGroupId.Point_based_Elements:
                                return Localization.GetString("globalPointBasedElements");
                            case ViewRuleGroupId.Column_Extension:
                                return Localization.GetString("globalCaptionColumns");
                            case ViewRuleGroupId.Line_based_Elements:
                                return Localization.GetString("globalCaptionLineBasedElements");
                            default:
                                return Localization.GetString("globalCaptionUndefined");
                        }
                    default:
                        return Localization.GetString("globalCaptionUndefined");
                }
            }
        }

        public int GroupId { get; set; }

        public bool IsPointBased { get; set; }


        /// <summary>
        /// Element category used for parameter filters. Setting it to a valid value pins it only
        /// while the rule offers multi-category filters; otherwise the getter checks it again on
        /// every read.
        /// </summary>
        [XmlIgnore]
        [System.Runtime.Serialization.IgnoreDataMember]
        public BuiltInCategory FilterParameterCategory
        {
            get
            {
                // For rules without multi-category filters this block runs on every read. None of
                // the four groups tested below is outside IsMultiCategoryFiltersAvailable, so for
                // such rules it only applies the factory default when the cache is INVALID.
                if (_filterParameterCategory == BuiltInCategory.INVALID || !IsMultiCategoryFiltersAvailable())
                {
                    if (GroupId == (int)ViewRuleGroupId.Surface_Forms 
                        || GroupId == (int)ViewRuleGroupId.Point_based_Elements
                        || GroupId == (int)ViewRuleGroupId.PointBasedHost
                        || GroupId == (int)ViewRuleGroupId.Line_based_Elements)
                    {
                        // Only the first detail with a real tag family ("-1" means none) decides
                        // the category.
                        var taggingDetail = TaggingDetails.FirstOrDefault(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");

                        if (taggingDetail != null)
                        {
                            var tagFamilySymbol = IndependentTagUtils.FindTagFamilySymbol(
                              new Dictionary<string, FamilySymbol>(),
                              GLOBAL_SETTINGS.DocumentStatic,
                              taggingDetail.TaggingTemplate.TaggingGUID.GUID,
                              taggingDetail.TaggingTemplate.TaggingGUID.Name);

                            // The lookup depends on the current document in
                            // GLOBAL_SETTINGS.DocumentStatic. If the tag family is not found
                            // there, or its category is not a value in the pair table, the factory
                            // default below is used.
                            if (tagFamilySymbol != null && AvailableTagAndElementCategoryPairs.ContainsValue((BuiltInCategory)tagFamilySymbol.Category.Id.IntOrLong()))
                            {
                                // Reverse lookup from tag category to element category. For
                                // example, a tag symbol whose category equals a pair's value
                                // yields that pair's key.
                                var bic = AvailableTagAndElementCategoryPairs
                                    .FirstOrDefault(x => (long)x.Value == tagFamilySymbol.Category.Id.IntOrLong()).Key;
                                _filterParameterCategory = bic;
                            }
                        }
                    }

                    // Falls back to the factory default whenever nothing has been resolved yet,
                    // including for category-based rules.
                    if (_filterParameterCategory == BuiltInCategory.INVALID)
                        _filterParameterCategory = (BuiltInCategory)DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(this);

                }

                return _filterParameterCategory;
            }
            set { _filterParameterCategory = value; }
        }

        [XmlIgnore, IgnoreDataMember]
        public long Category
        {
            get
            {
                return category;
            }

            set
            {
                category = value;
            }
        }

        /// <summary>
        /// True for Surface_Forms, PointFaceBased and PointBasedHost rules.
        /// </summary>
        public bool IsFaceOrHostPointBasedDetails()
        {
            return IsPointFaceBasedRule() || GroupId == (int)ViewRuleGroupId.PointBasedHost;
        }

        /// <summary>
        /// Created on first read with this rule as owner, so reading it inside the TaggingDetails
        /// init chain already creates the settings.
        /// </summary>
        public CommonSettings CommonSettings
        {
            get
            {
                if (_commonSettings == null)
                {
                    _commonSettings = new CommonSettings(this);
                }

                return _commonSettings;
            }
            set
            {
                // Links the incoming settings to this rule before storing them. A null value
                // throws at this call.
                value.SetTaggingRule(this); _commonSettings = value;
            }
        }

        /// <summary>
        /// Only the first assignment of a non-null array while the field is still null runs the
        /// init chain. Later assignments just replace the array, and their details get no option
        /// lists until InitComboboxPreferredPstValues or SetupMultiRebarAnnotation runs.
        /// </summary>
        public TaggingDetails[] TaggingDetails
        {
            get
            {
                return _taggingDetails;
            }

            set
            {
                // Order matters here: the position lists are filled first, then the multi-rebar
                // flag is pushed to the details, then SetupMultiRebarAnnotation narrows lists for
                // rebar.
                if (_taggingDetails == null && value != null)
                {
                    _taggingDetails = value;
                    InitComboboxPreferredPstValues();
                    InitTagMultiRebarAnnotation();
                    SetupMultiRebarAnnotation();
                }
                else
                {
                    _taggingDetails = value;
                }

            }
        }

        public bool DimensionFromRebarGlobal { get; set; }

        /// <summary>
        /// Switches rebar details between single-rebar and multi-rebar-annotation mode according to
        /// CommonSettings.TagMultiRebarAnnotation. Outside rebar it only rebuilds the position
        /// lists of non-Operator details. Pass resetTaggingGUID after toggling the mode so that no
        /// detail keeps a tag type from the other mode's list.
        /// </summary>
        public void SetupMultiRebarAnnotation(bool resetTaggingGUID = false)
        {
            // Compares the backing field, which holds the same value as Category.
            if (category == (long)BuiltInCategory.OST_Rebar)
            {
                _taggingDetails.ForEachExt(x =>
                {
                    x.TagMultiRebarAnnotation = this.CommonSettings.TagMultiRebarAnnotation;
                });

                _taggingDetails.ForEachExt(x =>
                {
                    x.PreferredPosition.RebarPositionByHostVisibility = this.CommonSettings.TagMultiRebarAnnotation;
                });

                // Reloads the tag types. In multi mode the list holds multi-rebar annotation types
                // instead of the category's tag types.
                SetTagTypes();

                // "-1" is the none entry that TaggingRuleTagTypesList puts first in every list.
                if (resetTaggingGUID)
                {
                    this.TaggingDetails.ForEachExt(x =>
                    {
                        x.TaggingTemplate.TaggingGUID.GUID = "-1";
                    });
                }

                // In multi mode the Operator view type is turned off, and in single mode it is
                // turned back on.
                var detailOperatorTags = this._taggingDetails.FirstOrDefault(x => x.ViewType == ElementViewType.Operator);
                if (detailOperatorTags != null)
                    detailOperatorTags.IsEnabled = !this.CommonSettings.TagMultiRebarAnnotation;

                // Makes sure both preferred positions of each non-Operator detail have annotation
                // info. Only the first position gets a back-reference to this rule.
                if (this.CommonSettings.TagMultiRebarAnnotation)
                {
                    var detailsHost = this.TaggingDetails.Where(x => x.ViewType != ElementViewType.Operator).ToList();
                    for (int i = 0; i < detailsHost.Count(); i++)
                    {
                        if (detailsHost[i].PreferredPosition.AnnotationRebarInfo == null)
                        {
                            detailsHost[i].PreferredPosition.AnnotationRebarInfo =
                             new RebarAnnotationDimensionInfo();
                        }


                        if (detailsHost[i].PreferredPosition2nd.AnnotationRebarInfo == null)
                        {
                            detailsHost[i].PreferredPosition2nd.AnnotationRebarInfo =
                             new RebarAnnotationDimensionInfo();
                        }

                        detailsHost[i].PreferredPosition.AnnotationRebarInfo.TaggingRule = this;
                    }
                }

                // Each multi-mode view type offers None and one overlap mode. Operator2nd gets
                // vertical, Endpoints gets horizontal, and ThreeOrMoreEndpoints gets both
                // directions together.
                var details = this.TaggingDetails.Where(x => x.ViewType == ElementViewType.Operator2nd).FirstOrDefault();

                details.PreferredPosition.TagginRuleAvoidTagOverlapValues = new Dictionary<TagginRuleAvoidTagOverlap, string>()
          {
              {TagginRuleAvoidTagOverlap.None,EnumHelper.GetLocalizationKeyDescription(TagginRuleAvoidTagOverlap.None) },
              {TagginRuleAvoidTagOverlap.Vertically, EnumHelper.GetLocalizationKeyDescription(TagginRuleAvoidTagOverlap.Vertically) },
          };


                details = this.TaggingDetails.Where(x => x.ViewType == ElementViewType.Endpoints).FirstOrDefault();
                details.PreferredPosition.TagginRuleAvoidTagOverlapValues = new Dictionary<TagginRuleAvoidTagOverlap, string>()
          {
              {TagginRuleAvoidTagOverlap.None,EnumHelper.GetLocalizationKeyDescription(TagginRuleAvoidTagOverlap.None) },
              {TagginRuleAvoidTagOverlap.Horizontally, EnumHelper.GetLocalizationKeyDescription(TagginRuleAvoidTagOverlap.Horizontally) },
          };




                details = this.TaggingDetails.Where(x => x.ViewType == ElementViewType.ThreeOrMoreEndpoints).FirstOrDefault();
                details.PreferredPosition.TagginRuleAvoidTagOverlapValues = new Dictionary<TagginRuleAvoidTagOverlap, string>()
          {
              {TagginRuleAvoidTagOverlap.None,EnumHelper.GetLocalizationKeyDescription(TagginRuleAvoidTagOverlap.None) },
              {TagginRuleAvoidTagOverlap.VerticallyAndHorizontally, EnumHelper.GetLocalizationKeyDescription(TagginRuleAvoidTagOverlap.VerticallyAndHorizontally) },
          };
            }
            else//single rebar
            {
                // In single-rebar mode every non-Operator detail gets the full overlap enum, each
                // with its own dictionary.
                _taggingDetails.Where(x => x.ViewType != ElementViewType.Operator)
                    .ForEachExt(x =>
                {
                    x.PreferredPosition.TagginRuleAvoidTagOverlapValues
                = Enum.GetValues(typeof(TagginRuleAvoidTagOverlap))
                .Cast<TagginRuleAvoidTagOverlap>().ToDictionary(t => t, t => EnumHelper.GetLocalizationKeyDescription(t));

                });
            }

            // Runs for every category. In rebar multi mode it drops PositionByHost from the
            // non-Operator details' position lists.
            var listTypeDetails = TaggingDetails.Where(x => x.ViewType != ElementViewType.Operator).ToArray();
            InitComboboxPreferredPstValues(listTypeDetails);
        }

        /// <summary>
        /// Only ever sets the flag to true. Clearing it is left to SetupMultiRebarAnnotation, which
        /// copies the current setting either way.
        /// </summary>
        private void InitTagMultiRebarAnnotation()
        {
            if (this.CommonSettings.TagMultiRebarAnnotation)
                _taggingDetails.ForEachExt(x =>
                {
                    x.TagMultiRebarAnnotation = true;
                });
        }

        /// <summary>
        /// Reads the property, so it fails while TaggingDetails is still null.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public int DetailsCount => TaggingDetails.Count();

        /// <summary>
        /// TaggingDetails is still null here, so Initialize fills no lists. They are filled when
        /// TaggingDetails is first assigned a non-null array.
        /// </summary>
        public TaggingRule()
        {
            Initialize();
        }


        /// <summary>
        /// True when at least one detail has a tag type other than the "-1" none entry.
        /// </summary>
        public bool HasAnyTagFamilySet()
        {
            return this.TaggingDetails.Any(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");
        }

        /// <summary>
        /// Stricter than HasAnyTagFamilySet: only the first detail with a tag type is checked, and
        /// its GUID must also appear among that template's AllTemplates. If AllTemplates is null
        /// the result is false.
        /// </summary>
        public bool HasAnyTagFamilySetInclMissingFamilyCheck()
        {
            TaggingDetails detailWithTagFamilySymbolGuid = this.TaggingDetails
                .FirstOrDefault(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");

            if (detailWithTagFamilySymbolGuid != null
                        && detailWithTagFamilySymbolGuid.TaggingTemplate.AllTemplates != null)
            {
                if (detailWithTagFamilySymbolGuid.TaggingTemplate.AllTemplates
                .Any(y => y.GUID == detailWithTagFamilySymbolGuid.TaggingTemplate.TaggingGUID.GUID!))
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// When FilterParameterCategory resolves to a valid category, its types win over
        /// Category's. Reading it may search the document for a tag family or fall back to the
        /// factory default.
        /// </summary>
        public void SetTagTypes()
        {
            long category = this.FilterParameterCategory == BuiltInCategory.INVALID ? Category : (long)FilterParameterCategory;

            List<GuidAndName> tagTypes = TaggingRuleTagTypesList(category);

            // Every detail gets the list first, and only then is each checked for a tag family id
            // mismatch in the document.
            this.TaggingDetails.ForEachExt(x => x.TaggingTemplate.SetTaggingConfigurations(tagTypes));

            this.TaggingDetails.ForEachExt(x => x.TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument());
        }

        /// <summary>
        /// Builds the list of tag types offered for the category passed in. Any valid category goes
        /// to the repository by category, except rebar in multi-annotation mode. An INVALID
        /// category is routed by GroupId, and Column_Extension always uses the fixed category
        /// -2001330. Example: rebar with multi mode on returns the multi-rebar annotation types.
        /// </summary>
        public List<GuidAndName> TaggingRuleTagTypesList(long elToTagCategory)
        {
            List<GuidAndName> returnTagGA = null;
            if (elToTagCategory != (long)BuiltInCategory.INVALID)
            {
                if (this.CommonSettings.TagMultiRebarAnnotation && elToTagCategory == (long)BuiltInCategory.OST_Rebar)
                    returnTagGA = TaggingRepository.GetMultiRebarAnnotationTypes();
                else
                    returnTagGA = TaggingRepository.GetTagTypes(elToTagCategory);
            }
            else if (GroupId == (int)ViewRuleGroupId.Column_Extension || elToTagCategory == -2001330L)
            {
                returnTagGA = TaggingRepository.GetTagTypes(-2001330L);
            }
            else if (GroupId == (int)ViewRuleGroupId.Surface_Forms)
            {
                returnTagGA = TaggingRepository.GetTagTypes(elToTagCategory);
            }
            else if (GroupId == (int)ViewRuleGroupId.Line_based_Elements)
            {
                returnTagGA = TaggingRepository.GetTagTypes(elToTagCategory);
            }
            else
            {
                returnTagGA = TaggingRepository.GetTagTypes(elToTagCategory);
            }

            // Index 0 is always the "-1" none entry that the other methods test for. The list
            // returned by the repository is modified in place.
            returnTagGA.Insert(0, new GuidAndName("-1", Localization.GetString("cNone")));

            return returnTagGA;
        }

        /// <summary>
        /// Both constructors call this, so the ID is new on every construction.
        /// </summary>
        void Initialize()
        {
            ID = Guid.NewGuid();
            InitComboboxPreferredPstValues();
        }

        /// <summary>
        /// Builds the localized horizontal and vertical position choices from the full enums and
        /// removes the options that do not fit this rule. With no argument it uses all current
        /// details, and a null TaggingDetails is skipped.
        /// </summary>
        private void InitComboboxPreferredPstValues(TaggingDetails[] taggingDetails = null)
        {
            taggingDetails = taggingDetails ?? TaggingDetails;

            if (taggingDetails != null)
            {
                Dictionary<TagginRulePositionHorizontal, string> listHorValues = Enum.GetValues(typeof(TagginRulePositionHorizontal)).Cast<TagginRulePositionHorizontal>()
                    .ToDictionary(t => t, t => EnumHelper.GetLocalizationKeyDescription(t));

                Dictionary<TagginRulePositionVertical, string> listVertValues = Enum.GetValues(typeof(TagginRulePositionVertical)).Cast<TagginRulePositionVertical>()
                    .ToDictionary(t => t, t => EnumHelper.GetLocalizationKeyDescription(t));

                // Rebar in multi-annotation mode keeps ByElementRebar and drops PositionByHost.
                if (Category == (long)BuiltInCategory.OST_Rebar && this.CommonSettings.TagMultiRebarAnnotation)
                {
                    listHorValues.Remove(TagginRulePositionHorizontal.PositionByHost);
                    listVertValues.Remove(TagginRulePositionVertical.PositionByHost);
                }
                else if ( GroupId == (int)ViewRuleGroupId.Surface_Forms || GroupId == (int)ViewRuleGroupId.Point_based_Elements )
                {
                    listHorValues.Remove(TagginRulePositionHorizontal.ByElementRebar);
                    listVertValues.Remove(TagginRulePositionVertical.ByElementRebar);
                }
                else
                {
                    listHorValues.Remove(TagginRulePositionHorizontal.PositionByHost);
                    listHorValues.Remove(TagginRulePositionHorizontal.ByElementRebar);
                    listVertValues.Remove(TagginRulePositionVertical.PositionByHost);
                    listVertValues.Remove(TagginRulePositionVertical.ByElementRebar);
                }

                // Every detail receives the same dictionary instances, so a change made through
                // one detail's list shows up in all of them.
                taggingDetails.ForEachExt(x =>
                {
                    x.PreferredPosition.TagginRulePositionHorizontalValues = listHorValues;
                });


                taggingDetails.ForEachExt(x =>
                {
                    x.PreferredPosition.TagginRulePositionVerticalValues = listVertValues;
                });


            }
        }

        /// <summary>
        /// Returns the categories whose tags apply to an element category: the paired value from
        /// the table if there is one, plus -2005022 unless the category is OST_Assemblies or
        /// OST_Rooms. A category missing from the table and not in those two gives a single-entry
        /// array, and one of those two that is missing from the table gives an empty array.
        /// </summary>
        public static BuiltInCategory[] GetCategoryTagFromCategory(long category)
        {
            List<BuiltInCategory> builtInCategories = new List<BuiltInCategory>();

            if (AvailableTagAndElementCategoryPairs.TryGetValue((BuiltInCategory)category, out BuiltInCategory returnCategory))
            {
                builtInCategories.Add(returnCategory);
            }

            if (category != (long)BuiltInCategory.OST_Assemblies
                && category != (long)BuiltInCategory.OST_Rooms)
            {
                // Copies the list and appends the extra category through a collection initializer.
                builtInCategories = new List<BuiltInCategory>(builtInCategories) { (BuiltInCategory)(-2005022L) };
            }

            return builtInCategories.ToArray();
        }

        /// <summary>
        /// Point-face rules are Surface_Forms and PointFaceBased. PointBasedHost is added only in
        /// IsFaceOrHostPointBasedDetails.
        /// </summary>
        public bool IsPointFaceBasedRule()
        {
            return GroupId == (int)ViewRuleGroupId.Surface_Forms
                || GroupId == (int)ViewRuleGroupId.PointFaceBased;
        }

        /// <summary>
        /// The category decides first and GroupId is used only for categories not listed. For
        /// example, OST_Walls stays collapsed under any group, while an INVALID category in
        /// Line_based_Elements is visible.
        /// </summary>
        Visibility IsRuleVerticalOffsetByElementFaceVisibility()
        {
            switch ((BuiltInCategory)Category)
            {
                case BuiltInCategory.OST_Rebar:
                case BuiltInCategory.OST_Conduit:
                case BuiltInCategory.OST_CableTray:
                case BuiltInCategory.OST_PipeCurves:
                case BuiltInCategory.OST_DuctCurves:
                case BuiltInCategory.OST_StructuralColumns:
                case BuiltInCategory.OST_Parts:
                case BuiltInCategory.OST_Assemblies:
                case BuiltInCategory.OST_Rooms:
                case BuiltInCategory.OST_Stairs:
                case BuiltInCategory.OST_Floors:
                case BuiltInCategory.OST_Walls:
                    return Visibility.Collapsed;
                case BuiltInCategory.OST_ConduitFitting:
                case BuiltInCategory.OST_CableTrayFitting:
                case BuiltInCategory.OST_PipeAccessory:
                case BuiltInCategory.OST_PipeFitting:
                case BuiltInCategory.OST_DuctAccessory:
                case BuiltInCategory.OST_DuctTerminal:
                case BuiltInCategory.OST_DuctFitting:
                case BuiltInCategory.OST_SpecialityEquipment:
                case BuiltInCategory.OST_StructuralFraming:
                case BuiltInCategory.OST_StructuralFoundation:
                case BuiltInCategory.OST_PlumbingFixtures:
                case BuiltInCategory.OST_MechanicalEquipment:
                case BuiltInCategory.OST_ElectricalFixtures:
                case BuiltInCategory.OST_Doors:
                case BuiltInCategory.OST_Windows:
                    return Visibility.Visible;
                default:
                    break;
            }

            // Reached by INVALID and any unlisted category. Only the four element groups show the
            // offset.
            switch ((ViewRuleGroupId)GroupId)
            {
                case ViewRuleGroupId.Surface_Forms:
                case ViewRuleGroupId.Point_based_Elements:
                case ViewRuleGroupId.Column_Extension:
                case ViewRuleGroupId.Line_based_Elements:
                    return Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }

        public bool IsNonHostedPointBased()
        {
            return GroupId == (int)ViewRuleGroupId.Point_based_Elements;
        }

        public bool IsLineBased()
        {
            return GroupId == (int)ViewRuleGroupId.Line_based_Elements;
        }

        /// <summary>
        /// True for Surface_Forms, PointFaceBased, PointBasedHost, Line_based_Elements and
        /// Point_based_Elements, which are the groups where FilterParameterCategory may follow the
        /// chosen tag family.
        /// </summary>
        public bool IsMultiCategoryFiltersAvailable()
        {
            return IsFaceOrHostPointBasedDetails() || IsLineBased() || IsNonHostedPointBased();
        }
    }
}
