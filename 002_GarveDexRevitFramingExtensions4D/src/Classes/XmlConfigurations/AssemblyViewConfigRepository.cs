/*
 * Loads workshop drawing configurations (DefaultWorkShopmanager items) from XML files in one
 * directory and binds each to the current Revit document before returning it. The path is
 * constructor → Init (store path and document, create the directory, read the default-name info) →
 * ReLoad (deserialize every file, convert old per-item tag templates into shared tagging
 * configurations, seed from the component library if nothing was found) → GetConfigBaseInfo
 * (refresh each configuration against the document and persist the ones a migration changed). The
 * static helpers build a fresh repository on every call, so each lookup re-reads the directory.
 * Most steps swallow their exceptions and fall back to empty lists, null or a new default manager.
 */
using Ac.Mui;
using GarveDex.Common;
using GarveDex.CollectionExtensions;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Utilities;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GarveDex.Repository;
using TagOrientation = GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums.TagOrientation;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    /// <summary>
    /// Repository over one configuration folder and one Revit document, both fixed at construction
    /// and shared by every instance method below.
    /// </summary>
    public class AssemblyViewConfigRepository: IConfigurationFilesRepositorySimple<DefaultWorkShopmanager>
    {

        /// <summary>
        /// Directory holding the configuration XML files; set by Init and used by ReLoad,
        /// GetFullPath and the file path built in the public constructor.
        /// </summary>
        private string _path;
        /// <summary>
        /// Document used to resolve tag templates while converting old configurations and handed to
        /// the library repository when seeding defaults.
        /// </summary>
        private Document _doc;

        /// <summary>
        /// Runs Init, ReLoad and GetConfigBaseInfo in that order; the result of GetConfigBaseInfo
        /// is discarded, but its side effects are kept: every configuration is bound to the
        /// document, and migrated ones are written back. If anything throws, Configurations is
        /// still guaranteed to be at least an empty list.
        /// </summary>
        protected AssemblyViewConfigRepository(string path, Document doc, bool checkForNotFound = true)
        {
            try
            {
                Init(path, doc);


                // ReLoad reads _path, so it must come after Init.
                ReLoad(checkForNotFound);

                GetConfigBaseInfo(doc);
            }
            catch
            {
                // Only assigns when ReLoad never got as far as setting the property; a partially
                // loaded list is kept as is.
                if (Configurations == null)
                {
                    Configurations = new List<DeserializedObjectFromFile<DefaultWorkShopmanager>>();
                }
            }
        }

        /// <summary>
        /// Sets the shared fields that every later call relies on, and ensures the folder exists
        /// before both the loader and the default-name provider look into it.
        /// </summary>
        private void Init(string path, Document doc)
        {
            _path = path;
            _doc = doc;
            InputOutputUtilities.CreateDirectory(_path);


            // Read from the same folder; GetDefaultConfig and GetDefaultConfiggg match
            // configuration names against its ConfigurationName.
            DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
        }

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        /// <summary>
        /// Replaced wholesale by ReLoad; the protected constructor guarantees it is non-null, while
        /// the public one may leave it null if it throws before assignment.
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> Configurations { get; private set; }


        /// <summary>
        /// Wraps a single in-memory configuration instead of reading the folder, so Configurations
        /// holds exactly one entry. Its dimensioning choices come from the instance rather than the
        /// document, tag configurations are passed as null, and exceptions are swallowed silently.
        /// </summary>
        public AssemblyViewConfigRepository(string path, Document doc, AssemblyViewInstanceConfig configurationInstance)
        {
            try
            {
                Init(path, doc);

                var configuration = configurationInstance.Configuration;

                // The file name is built by joining path, a backslash, the configuration name and
                // ".xml"; for example, path X with name Beam gives X\Beam.xml.
                Configurations=new List<DeserializedObjectFromFile<DefaultWorkShopmanager>>() { new DeserializedObjectFromFile<DefaultWorkShopmanager>(configuration, this._path+"\\"+ configuration.ConfigurationName+".xml") };


                // Converts each dimensioning configuration of the instance into a GUID/name pair,
                // the form RefreshConfigValuesAfterReadFromFile expects.
                var dimensionConfigs = configurationInstance.DimensionConfigurations.Select(d => new GuidAndName(d.GUID, d.ConfigurationName)).ToList();
                // The "-1" GUID is the marker this code uses throughout for "nothing selected", so
                // it is offered as an explicit choice here.
                dimensionConfigs.Add(new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --")));
                // Sorted by display name, so the position of the none entry depends on its
                // localized text.
                dimensionConfigs = dimensionConfigs.OrderBy(x => x.Name).ToList();

                RefreshConfigValuesAfterReadFromFile(doc, configuration, dimensionConfigs, null);

            }
            catch
            {
            }
            


        }

        /// <summary>
        /// Resolves a file name relative to the repository folder.
        /// </summary>
        public string GetFullPath(string fileName)
        {
            return System.IO.Path.Combine(_path, fileName);
        }

        /// <summary>
        /// Deserializes every configuration file in the folder, saves any tagging configurations
        /// produced by the conversion of old settings, and, if the folder was empty and
        /// checkForNotFound is set, seeds it from the component library. The seeding step calls
        /// ReLoad(false), so at most one seeding round happens per call.
        /// </summary>
        public void ReLoad(bool checkForNotFound = true)
        {
            var repository = new SerializedTypeProvider(_path);
            Configurations = repository.GetObjectsAndFileInfoFromPath<DefaultWorkShopmanager>(false);

            var newTaggings = SetSTagsForOldConfig(Configurations);

            // Saving happens only after SetSTagsForOldConfig has already linked each item to the
            // new IDs, so the items and the saved tagging configurations refer to the same IDs.
            if (newTaggings.Count > 0)
            {
                var rep = TaggingRepository.GetRepository();
                newTaggings.ForEachExt(x =>
                {

                    rep.Save(x);
                });
            }


            // Seeding is attempted only when nothing was loaded and the caller allowed it.
            if (!Configurations.Any() & checkForNotFound)
            {
               OnNoConfigurationFoundCreateDefault(true);
            }
        }

        /// <summary>
        /// Converts items that still carry old per-item tag template IDs (any of the three not -1)
        /// and have no tagging GUID ("-1"). Each distinct combination of the three IDs plus
        /// TagOtherCategories gets one new TaggingConfiguration, shared across all configurations
        /// passed in. Each converted item is then pointed at that configuration and its old fields
        /// are cleared, so it no longer matches the filter on the next load. Exceptions end the
        /// conversion early but still return whatever was created.
        /// </summary>
        private List<TaggingConfiguration> SetSTagsForOldConfig(IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> configurations)
        {
            var rep = TaggingRepository.GetRepository();

            //Set the configuration name
            var newConfigs = new Dictionary<Tuple<long, long, long, bool>, TaggingConfiguration>();



            try
            {
                // Existing tagging configuration names; every newly created name is appended so
                // later names stay unique within this run too.
                var names = rep.Get().Select(c => c.Name).ToList();

                foreach (var c in configurations)
                {
                    var config = c.Item;

                    var aConfigs = config.AssemblyViewsConfig.AssemblyViewConfigItems.Where(x =>

                        (x.TagTemplate.TagTemplateID != -1 || x.TagTemplateSecond.TagTemplateID != -1 ||
                         x.TagTemplateThird.TagTemplateID != -1) && x.TaggingTemplate.TaggingGUID.GUID == "-1").ToList();

                    for (int i = 0; i < aConfigs.Count; i++)
                    {

                        var aConfig = aConfigs[i];

                        TaggingConfiguration newConfig=null;

                        // For example, two items with IDs (12, -1, -1) and the flag false produce
                        // the same key and share one new configuration.
                        var key =Tuple.Create(aConfig.TagTemplate.TagTemplateID , aConfig.TagTemplateSecond.TagTemplateID,
                            aConfig.TagTemplateThird.TagTemplateID ,aConfig.TagOtherCategories);

                        if (newConfigs.ContainsKey(key))
                        {
                            newConfig = newConfigs[key];
                        }
                        else
                        {

                            // Created under a temporary unique caption; the final name is chosen
                            // below once it is known which parts were converted.
                            newConfig=TaggingConfiguration.CreateDefault(TreeConfigurationSelectionViewModel.GetNonExestingName(Localization.GetString("globalCaptionConvertedConfig"), names));

                            // The third old template maps to the structural framing rule, the
                            // second to the parts rule, and the first to the rule with group 1
                            // (INVALID means the lookup is by group rather than by category). Each
                            // call returns true only if that old ID was set.
                            var okStrFraming = CreateTagPropertiesByOldConfig(aConfig.TagTemplateThird, newConfig, BuiltInCategory.OST_StructuralFraming, tagWithLeader:config.AssemblyViewsConfig.TagWithLeaders);
                            var okParts =CreateTagPropertiesByOldConfig(aConfig.TagTemplateSecond, newConfig, BuiltInCategory.OST_Parts, tagWithLeader: config.AssemblyViewsConfig.TagWithLeaders);
                            var okPointFaceBased = CreateTagPropertiesByOldConfig(aConfig.TagTemplate, newConfig, BuiltInCategory.INVALID, 1, tagWithLeader: config.AssemblyViewsConfig.TagWithLeaders);

                            var okTagOthers = false;
                            if (aConfig.TagOtherCategories)
                            {
                                MakeTagOthers(newConfig);

                                if (config.AssemblyViewsConfig.TagWithLeaders)
                                {
                                    // Only details that MakeTagOthers actually gave a template get
                                    // a leader; details left at "-1" are skipped.
                                    newConfig.TaggingRules.SelectMany(x => x.TaggingDetails.Where(y=>y.TaggingTemplate.TaggingGUID.GUID!="-1")).ForEachExt(x =>
                                    {
                                        x.LeaderConfig.TagWithLeader = true;
                                    });
                                }
                              

                                // Cleared so that the converted item no longer asks for
                                // other-category tagging on its own.
                                aConfig.TagOtherCategories = false;

                                okTagOthers = true;

                            }


                           // For example, framing and parts converted with nothing else gives the
                           // framing caption, the "and" caption and the parts caption; the result
                           // is then made unique against names.
                           var name= GetSTagsConfigNameByConfigs(okStrFraming, okParts, okPointFaceBased, okTagOthers);

                            name = TreeConfigurationSelectionViewModel.GetNonExestingName(name, names);
                            newConfig.Name = name;

                            newConfigs.Add(key, newConfig);
                            names.Add(newConfig.Name);
                        }

                        // Links the item to the new configuration through its ID in string form.
                        aConfig.TaggingTemplate.TaggingGUID.GUID = newConfig.ID.ToString();

                        // Resetting the IDs to -1 is what keeps this item out of the filter above
                        // on later loads.
                        aConfig.TagTemplateThird.TagTemplateID = -1;
                        aConfig.TagTemplateSecond.TagTemplateID = -1;
                        aConfig.TagTemplate.TagTemplateID = -1;

                        aConfig.TagTemplateThird.TagTemplateName= null;
                        aConfig.TagTemplateSecond.TagTemplateName = null;
                        aConfig.TagTemplate.TagTemplateName=null;

                    }

                    
                    
                    // newConfigs accumulates across every configuration processed so far in the
                    // loop, not just the current one; when it is non-empty, the current
                    // configuration is written back.
                    if (newConfigs.Count > 0)
                    {
                        c.Item.Persist("");
                    }
                }

            }
            catch
            {
            }
            
            return newConfigs.Values.ToList();



        }

        /// <summary>
        /// Joins the captions of the converted parts in a fixed order (framing, parts, connections,
        /// other), inserting the "and" caption between consecutive parts. If no flag is set it
        /// returns an empty string, which is then passed to the uniqueness check as is.
        /// </summary>
        private string GetSTagsConfigNameByConfigs(bool okStrFraming, bool okParts, bool okPointFaceBased, bool okTagOthers)
        {
            var name = "";

            if (okStrFraming)
            {
                name = name + Localization.GetString("globalCaptionStructuralFraming");
            }

            if (okParts)
            {
                if(name.Length>0 && !name.EndsWith(" "))
                {
                    name = name + " " + Localization.GetString("globalCaptionAnd") + " ";
                }

                name = name + Localization.GetString("globalCaptionParts");
            }

            if (okPointFaceBased)
            {
                if (name.Length > 0 && !name.EndsWith(" "))
                {
                    name = name + " " + Localization.GetString("globalCaptionAnd") + " ";
                }

                name = name + Localization.GetString("globalCaptionStructConnections");
            }

            if (okTagOthers)
            {
                if (name.Length > 0 && !name.EndsWith(" "))
                {
                    name = name + " " + Localization.GetString("globalCaptionAnd") + " ";
                }
                name = name + Localization.GetString("globalCaptionTagOther");
            }


            return name;

        }

        /// <summary>
        /// Returns false and changes nothing when the old template ID is -1. Otherwise it finds the
        /// target rule by category, or by group when groupId is not -1, resolves the old template
        /// in _doc to an element and writes that element's Id as a string into every detail of the
        /// rule. It also sets the leader flag on every detail and returns true.
        /// </summary>
        private bool CreateTagPropertiesByOldConfig(TagTemplateConfigItem tTempl, TaggingConfiguration tc, BuiltInCategory tagCategory, int groupId=-1, bool tagWithLeader=false)
        {
           if(tTempl.TagTemplateID != -1)
            {
                // A missing rule leaves rule null, so the following accesses throw into the
                // caller's try block.
                var rule = groupId == -1 ? tc.TaggingRules.FirstOrDefault(x => x.Category == +(long)tagCategory): tc.TaggingRules.FirstOrDefault(x => x.GroupId == groupId);
               

                if(tTempl.AllTemplates == null)
                {
                    // Document tag templates are loaded only on the first use, since GetTemplate
                    // resolves the ID against this list.
                    tTempl.SetAllTemplates(TagTemplateConfigItem.GetAllTagTemplatesInDocument(_doc), _doc);
                }
               
                if (tTempl.TagTemplateID != -1)
                {
                    rule.TaggingDetails.ForEachExt(x =>
                    {
                        x.TaggingTemplate.TaggingGUID.GUID = tTempl.GetTemplate(this._doc).Id.ToString();
                    });


                }


                rule.TaggingDetails.ForEachExt(x =>
                {
                    x.LeaderConfig.TagWithLeader = tagWithLeader;
                });

                if (tagCategory == BuiltInCategory.OST_StructuralFraming)
                {
                    var fd=rule.TaggingDetails.FirstOrDefault(x => x.TagOrientation == TagOrientation.Vertical && x.IsTagOrientationEnabled);
                    if (fd != null)
                    {
                        fd.TagOrientation = TagOrientation.Vertical;
                    }
                }
                


                return true;

            }
            return false;
        }

        /// <summary>
        /// Prepares a fixed list of rules, each selected by group (2, 4, 6) or by category value.
        /// For each rule it loads the tag types and gives every detail the entry after the first
        /// one in its AllTemplates list. If the list has fewer than two entries, the detail gets
        /// "-1" (none).
        /// </summary>
        private void MakeTagOthers(TaggingConfiguration tc)
        {
            var rule = tc.TaggingRules.FirstOrDefault(x=>x.GroupId==2);

            rule.SetTagTypes();
            // For example, an AllTemplates list of [A, B, C] assigns B's GUID, while a list of
            // just [A] assigns "-1".
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1","-1")).GUID; });



            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000011);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000014);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });


            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000023);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.GroupId == 4);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008000);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008044);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008130);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008132);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008010);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008049);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008128);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008126);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2001300);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000032);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000160);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000267);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2000120);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.GroupId == 6);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2009000);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2001060);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2001140);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2001350);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008055);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008013);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2008016);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });

            rule = tc.TaggingRules.FirstOrDefault(x => x.Category == -2001160);
            rule.SetTagTypes();
            rule.TaggingDetails.ForEachExt(x => { x.TaggingTemplate.TaggingGUID.GUID = (x.TaggingTemplate.AllTemplates.Skip(1).FirstOrDefault() ?? new GuidAndName("-1", "-1")).GUID; });



            
        }

        /// <summary>
        /// Seeds an empty folder from the "Shop Drawing Configurations" directory in the component
        /// library, under the unit-type subfolder. It gives up quietly when no library path is
        /// configured or when the library repository loads nothing. Afterwards it reloads without
        /// allowing another seeding round.
        /// </summary>
        private void OnNoConfigurationFoundCreateDefault(bool checkForNotFound = true)
        {
            try
            {
                var path = AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath();
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                var with = AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType();

                var dirFrom = System.IO.Path.Combine(path, with, "Shop Drawing Configurations");

                var f = new AssemblyViewConfigRepositoryFromLibrary(this._doc, dirFrom);

                if (f.Configurations == null)
                {
                    return;
                }

                foreach (var config in f.Configurations)
                {
                    // Each library configuration is persisted so that the following ReLoad picks
                    // it up from files.
                    config.Item.Persist("");
                }

                // Only in the smart assemblies tool is the named example made the default, and
                // only if the library actually contains a configuration with exactly that name.
                if (GLOBAL_SETTINGS.IsSmartAssembliesTool)
                {

                    if (f.Configurations.Any(x => x.Item.ConfigurationName == "Example With Smart dim"))
                    {
                        DefaultConfigInfo.ConfigurationName = "Example With Smart dim";
                        DefaultConfigInfo.Persist();
                    }
                    
                    
                }


                
                ReLoad(false);
            }
            catch
            {
            }

        }


        /// <summary>
        /// Returns the configuration whose name matches the stored default name. When none matches,
        /// First throws and the exception is caught, so the fallback returns the first entry whose
        /// name is not "-1", or null if there is none.
        /// </summary>
        public DeserializedObjectFromFile<DefaultWorkShopmanager> GetDefaultConfig()
        {
            try
            {
                var f=Configurations.First(x => x.Item.ConfigurationName == DefaultConfigInfo.ConfigurationName);
                if (f != null)
                {
                    return f;
                }
            }
            catch
            {

            }

            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Never returns null: it reloads (with seeding) when the list is empty, refreshes every
        /// configuration against doc, and returns the named default or else the first one. If the
        /// list is still empty, First throws and a new DefaultWorkShopmanager for doc is returned
        /// instead.
        /// </summary>
        public IWorkShopmanager GetDefaultConfiggg(Document doc)
        {

            try {
                if (!Configurations.Any())
                {
                    ReLoad(true);
                }

                // Besides returning the list, this refresh may write migrated configurations back
                // to their files.
                var configs = GetConfigBaseInfo(doc);


                var config = configs.FirstOrDefault(x => x.ConfigurationName == DefaultConfigInfo.ConfigurationName);
                if (config != null)
                {
                    return config;
                }

                config = configs.First();
                if (config != null)
                {
                    return config;
                }
            }
            catch
            {

            }

            
            


            return new DefaultWorkShopmanager(doc);
        }

        /// <summary>
        /// Binds every loaded configuration to doc and returns them as IWorkShopmanager instances.
        /// Dimensioning choices are read from the document only outside smart assemblies mode;
        /// otherwise an empty list is used. Null entries are skipped, and an exception stops the
        /// loop and returns the entries added so far.
        /// </summary>
        public List<IWorkShopmanager> GetConfigBaseInfo(Document doc)
        {
            var l = new List<IWorkShopmanager>();
            try
            {

                var dimensionConfigs = new List<GuidAndName>();
                if (!GLOBAL_SETTINGS.IsSmartAssemblies)
                {
                    dimensionConfigs = DimensioningConfigItem.GetAllDimensioningConfigs(doc);
                }
                
                var tagConfigs = TaggingRepository.GetAllTaggingConfigs();

                foreach (var dDimensionSetConfig in Configurations)
                {
                    if (dDimensionSetConfig == null) continue;
                    var configuration = dDimensionSetConfig.Item;


                    // A true result means the migrator changed the configuration, so it is saved
                    // immediately to keep the file in step.
                    if (RefreshConfigValuesAfterReadFromFile(doc, configuration, dimensionConfigs, tagConfigs))
                    {
                        dDimensionSetConfig.Item.Persist("");
                    }
                    
                    l.Add(configuration);
                }
            }
            catch
            {
            }

            return l;
        }

        /// <summary>
        /// Attaches config to doc: it rewires change handlers, sets the document on each item,
        /// fills the template lists, runs the smart-dimension migration and assigns the
        /// dimensioning and tagging templates. All of this happens only when ViewsConfig is
        /// non-null. It returns true only when the migration ran, and any failure before that
        /// leaves the result false. FixSheetStuff runs in every case, outside the try block.
        /// </summary>
        public static bool RefreshConfigValuesAfterReadFromFile(Document doc, DefaultWorkShopmanager config, List<GuidAndName> dimensionConfigs=null, List<GuidAndName> tagConfigs=null)
        {
            bool upd = false;
            try
            {



                if (config.ViewsConfig != null)
                {
                    try
                    {
                        config.Doc = doc;
                        config.AssemblyViewsConfig.Doc = doc;
                        config.AssemblyViewsConfig.AssemblyViewConfigItems.ForEach(x =>
                        {
                            // Removing the handler before adding it keeps exactly one subscription
                            // per item, even when the same object is refreshed several times (the
                            // constructor and GetDefaultConfiggg both refresh).
                            x.PropertyChanged -= config.OnItemPropertyChanged;
                            x.PropertyChanged += config.OnItemPropertyChanged;
                        });
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Items without a view template are skipped, since there is nothing to
                        // subscribe to.
                        config.AssemblyViewsConfig.AssemblyViewConfigItems.FindAll(y => y.ViewTemplate != null).ForEach(x =>
                        {
                            x.ViewTemplate.PropertyChanged -= config.OnItemPropertyChanged;
                            x.ViewTemplate.PropertyChanged += config.OnItemPropertyChanged;
                        });
                    }
                    catch
                    {

                    }

                    try
                    {
                        config.AssemblyViewsConfig.AssemblyViewConfigItems.ForEach(x =>
                        {
                            x.SetDoc(doc);
                        });
                    }
                    catch
                    {
                    }


                    AssemblyViewConfig.PostGet(config.AssemblyViewsConfig);
                    config.AssemblyViewsConfig.SetAllViewTemplates(doc);
                    config.AssemblyViewsConfig.SetAllTagTemplates(doc);
                    // upd is assigned only here, so the return value reflects the migration alone,
                    // not the other refresh steps.
                    upd = SmartAssembliesFromSaMeasuringToSdMeasuringMigrator.Migrate(config, doc);
                    config.AssemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(dimensionConfigs, doc, tagConfigs);
                    config.AssemblyViewsConfig.DetailViewNameSettings.SynchronizeSelectedWithAvailabale();
                }
            }
            catch
            {
            }

            // Runs even if doc binding failed, and tolerates a null config by checking first.
            FixSheetStuff( config,  doc);

            return upd;
        }

        /// <summary>
        /// Replaces items marked as assembly sheets that are not AssemblyViewSheetConfigItem
        /// instances with real sheet items. Each replacement is built from the sheet config's title
        /// block, the old item's create flag, view name and view template. It walks toFix backwards
        /// and locates each item by IndexOf, and a failed replacement is skipped without stopping
        /// the rest.
        /// </summary>
        private static void FixSheetStuff(DefaultWorkShopmanager defaultWorkShopmanager, Document doc)
        {
            try
            {
                if (defaultWorkShopmanager != null && defaultWorkShopmanager.AssemblyViewsConfig != null)
                {
                    
                    var toFix = defaultWorkShopmanager.AssemblyViewsConfig.AssemblyViewConfigItems.Where(x => x.AssemblieViewType == RevitAssemblyViewType.AssemblyViewSheet&& !(x is AssemblyViewSheetConfigItem)).ToList();

                    if (toFix.Any())
                    {
                        for (int i = toFix.Count-1; i >= 0; i--)
                        {
                            try
                            {
                                var aConfigs = defaultWorkShopmanager.AssemblyViewsConfig.AssemblyViewConfigItems;
                               var index=aConfigs.IndexOf(toFix[i]);

                                // The replacement keeps the same list position, so item order is
                                // unchanged.
                                aConfigs[index] = new AssemblyViewSheetConfigItem(
                                    defaultWorkShopmanager.AssemblyViewsConfig.SheetConfig.GetTitleBlockSymbol(doc),
                                    RevitAssemblyViewType.AssemblyViewSheet,
                                    toFix[i].IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView), toFix[i].ViewName, doc, toFix[i].ViewTemplate, false);

                                defaultWorkShopmanager.AssemblyViewsConfig.AssemblyViewConfigItems = aConfigs;
                             
                            }
                            catch
                            {

                            }
                           
                        }

                    }
                }
            }
            catch
            {
            }


        }


        /// <summary>
        /// Exact, case-sensitive name match; returns null when no entry matches or lookup throws.
        /// Repositories made by GetRepository have already been refreshed by the constructor.
        /// </summary>
        public DefaultWorkShopmanager GetConfiguration(string name)
        {
            DefaultWorkShopmanager ret = null;
            try
            {
                var config = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name);


                if (config != null)
                {
                    ret = config.Item;
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Builds a new repository, which reads and refreshes every file, and then
        /// GetDefaultConfiggg refreshes them again.
        /// </summary>
        public static IWorkShopmanager GetDefaultConfig(Document doc)
        {
            return GetRepository(doc).GetDefaultConfiggg(doc);
        }

        public static DefaultWorkShopmanager GetConfigByName(Document doc, string configurationName)
        {
            return GetRepository(doc).GetConfiguration(configurationName);
        }

        /// <summary>
        /// Uses the protected constructor with seeding enabled, on the workshop drawing
        /// configuration folder.
        /// </summary>
        public static AssemblyViewConfigRepository GetRepository(Document doc)
        {
            return new AssemblyViewConfigRepository(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), doc);
        }


        /// <summary>
        /// Upgrades configurations from Version "1" to "2" in smart assemblies mode. It maps each
        /// item's old dimensioning template GUID to the smart-dimension configuration chosen in the
        /// matching full settings. It returns true whenever the version was bumped, even if no item
        /// found a match, so the caller persists the new version.
        /// </summary>
        public class SmartAssembliesFromSaMeasuringToSdMeasuringMigrator
        {
            public static bool Migrate(DefaultWorkShopmanager config, Document doc)
            {
                if (config?.Version == "1")
                {
                    if (GLOBAL_SETTINGS.IsSmartAssemblies)
                    {
                        // The version is bumped before the items are mapped.
                        config.Version = "2";

                        var assigndConfigsFull = SmartAssembliesCache.GetAllDimensioningConfigsFull(doc);

                        var assigndConfigs = SmartAssembliesCache.GetAllDimensioningConfigsLightV2(doc);


                        foreach (var aci in config.AssemblyViewsConfig.AssemblyViewConfigItems)
                        {
                            if (aci.DimensioningTemplate != null)
                            {

                                var dimensioningTemplate = aci.DimensioningTemplate;
                                // Items whose GUID has no matching full settings, or whose
                                // settings yield no configuration, keep their current
                                // SmartDimensionsConfiguration.
                                var tf= assigndConfigsFull.Find(x => x.GUID == dimensioningTemplate.DimensioningGUID.GUID);

                                if (tf != null)
                                {
                                    var assignedConfig = GetConfiguration(tf, assigndConfigs);

                                    if (assignedConfig != null)
                                    {
                                        aci.SmartDimensionsConfiguration.Configuration = new ConfigurationNameAndGuid()
                                        {
                                            ConfigurationName = assignedConfig.ConfigurationName,
                                            GUID = assignedConfig.GUID
                                        };
                                    }
                                }
                                
                            }  
                        }
                        return true;
                    }
                }


               

                return false;
            }




            /// <summary>
            /// Returns null when the settings do not use a smart-dimension configuration. Otherwise
            /// it looks up the configuration first by GUID, compared as the string form of each Id,
            /// then by name if the GUID is not found, and returns null if neither matches.
            /// </summary>
            private static ConfigurationNameAndGuid GetConfiguration(SmartAssembliesSettingsVM saConfig, List<Common.Model.DisplayModel<ConfigurationNameAndGuid>> allConfigs)
            {
                if (saConfig.SmartDimensionSettings.UseSmartDimensionCofiguration)
                {
                    var conf = allConfigs.Find(x => x.Id.ToString() == saConfig.SmartDimensionSettings.SmartDimensionsConfiguration.GUID);

                    if(conf == null)
                    {
                        conf = allConfigs.Find(x => x.Name == saConfig.SmartDimensionSettings.SmartDimensionsConfiguration.ConfigurationName);
                    }
                   

                    return conf?.Value;
                }
                return null;
            }
        }
    }
}
