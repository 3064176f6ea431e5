/*
 * Defines small records that a workshop view keeps for its grid annotation, spot dimensions and
 * tags, a helper that picks the direction in which studs are measured, a graphics setting that is
 * saved as XML and applied to a Revit view, and a static cache of dimensioning configurations. The
 * cache methods fill and overwrite entries in GlobalCache under fixed string keys. Entries built
 * with a document are kept apart from those built without one. When the configuration repository
 * is empty, default configurations are read from the component library and persisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using System.IO;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Common.Persistance;
using System.Windows.Interop;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using System.Windows;
using System.Security.Cryptography;

using GarveDex.CollectionExtensions;

using GarveDex.ElementExtentions;
using Autodesk.Revit.Exceptions;
using GarveDex.Utilities.Extensions;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic;

using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using GlobalCache = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Utilities;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;
using System.Runtime.Caching;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Cache;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop

{
    public class ViewGridInstance
    {
        /// <summary>
        /// Grid Temporal usado para generar la anotacion
        /// </summary>
        public PersistableElement GridInModel { get; set; }

        /// <summary>
        /// Anotacion de la vista
        /// </summary>
        public PersistableElement GridAnnotationInView { get; set; }

        public ViewGridInstance()
        {

        }

    }

    /// <summary>
    /// Holds the spot dimensions created in one view so they can be removed together.
    /// </summary>
    public class SpotDimensionsInView
    {
        public List<SpotDimensionInstance> SpotDimensions { get; set; } = new List<SpotDimensionInstance>();

        public SpotDimensionsInView()
        {

        }

        /// <summary>
        /// Deletes each listed element by its Uid. If one deletion throws, the loop ends silently
        /// and later entries stay in the document. A null list does nothing.
        /// </summary>
        public void Delete(Document doc)
        {
            try
            {
                SpotDimensions?.ForEach(x =>
                {
                    doc.DeleteElement(x.SpotDimension?.Uid);
                }
                 );
            }
            catch
            {
            }
        }
    }
    public class SpotDimensionInstance
    {

        public PersistableElement SpotDimension { get; set; }

        public SpotDimensionInstance()
        {

        }

    }

    /// <summary>
    /// Serializable link between a view and one tag element. The numeric id, the UniqueId and the
    /// name are stored, so the tag can be found again after a reload.
    /// </summary>
    public class ViewTagInstance
    {

        public string TagName
        {
            get { return _tagName; }
            set { _tagName = value; }

        }

        private string _tagUid;
        private string _tagName;
        /// <summary>
        /// -1 is the "no tag" value that stays set when no tag was assigned or when the constructor
        /// failed.
        /// </summary>
        private long _tagID = -1;

        public long TagID
        {
            get { return _tagID; }
            set { _tagID = value; }
        }

        public string TagUID
        {
            get { return _tagUid; }
            set { _tagUid = value; }
        }

        /// <summary>
        /// Guid que tiene el nodo de configuracion que lo generó
        /// Este campo se usa en caso de que se actualice
        /// la configuración de etiquetas de la Workshop
        /// para no depender de los indices
        /// </summary>
        public Guid TagConfigGuid { get; set; }


        private Document _doc;
        /// <summary>
        /// Only the long TagID is written to XML. This ElementId property is rebuilt from it on
        /// each get.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]

        public ElementId TagId
        {
            get
            {
                return ElementIdWrapper.Create(TagID);
            }

            // A null value is ignored. Otherwise the id is stored, and UID and name are refreshed
            // from _doc. SetDoc should be called first so the lookup has a document to search.
            set
            {
                if (value != null)
                {
                    TagID = value.IntOrLong();
                    UpdateTypeInfo(_doc);
                }
            }
        }

        public ViewTagInstance()
        {

        }

        /// <summary>
        /// Any failure while reading the element is swallowed. With a null tag, for example, TagID
        /// stays -1 and TagUID stays null.
        /// </summary>
        public ViewTagInstance(Element tag)
        {
            try
            {
                TagID = tag.Id.IntOrLong();
                TagUID = tag.UniqueId;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Also records the configuration node's Guid so a later change of the tag configuration
        /// can find this tag without using indexes.
        /// </summary>
        public ViewTagInstance(Element tag, Guid tagConfigGuid)
        {
            try
            {
                TagID = tag.Id.IntOrLong();
                TagUID = tag.UniqueId;
                TagConfigGuid = tagConfigGuid;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up the element for TagId in the given document and copies its UniqueId and Name.
        /// If the element is missing, or the lookup throws, the old values stay.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                var tag = CollectorUtils.GetElement(doc, this.TagId);

                if (tag != null)
                {
                    TagUID = tag.UniqueId;
                    TagName = tag.Name;

                }
            }
            catch
            {
            }
        }

        public void SetDoc(Document doc)
        {
            _doc = doc;
        }
    }

    public static class StudsDimensioningTypeUtils
    {

        /// <summary>
        /// OnLeftSide flips the left-to-right vector, for example (1,0,0) becomes (-1,0,0). Every
        /// other mode returns the vector unchanged.
        /// </summary>
        public static XYZ GetMeasurementDirectionFromLeftDirection(XYZ leftToRightDirection, StudsDimensioningType mode)
        {
            if (mode == StudsDimensioningType.OnLeftSide)
            {

                return leftToRightDirection.Negate();
            }
            else
            {

                return leftToRightDirection;
            }
        }


    }



    /// <summary>
    /// View settings kept per user. Only DimensionFrameAndSheeting raises PropertyChanged, so
    /// bindings see changes to that property alone.
    /// </summary>
    public class GraphicsConfig : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Private fields are not written by XML serialization, so GetConfig sets this again after
        /// loading. That way Persist writes back to the same file.
        /// </summary>
        private string _configFileName = "GraphicsConfig.xml";

        private bool _structuralDiscipline = true;

        public bool StructuralDiscipline
        {
            get { return _structuralDiscipline; }
            set { _structuralDiscipline = value; }
        }

        private bool _shadedDisplayStyle = true;

        public bool ShadedDisplayStyle
        {
            get { return _shadedDisplayStyle; }
            set { _shadedDisplayStyle = value; }
        }


        private bool _dimensionFrameAndSheeting = true;

        public bool DimensionFrameAndSheeting
        {
            get { return _dimensionFrameAndSheeting; }
            set
            {
                _dimensionFrameAndSheeting = value; OnPropertyChanged("DimensionFrameAndSheeting");


            }
        }


        private bool __dimensionFrameAndSheetingVisible;

        public bool DimensionFrameAndSheetingVisible
        {
            get { return __dimensionFrameAndSheetingVisible; }
            set { __dimensionFrameAndSheetingVisible = value; }
        }


        public GraphicsConfig()
        {
        }

        /// <summary>
        /// Writes the public properties to the application data folder under _configFileName.
        /// Failures are swallowed, so a failed save does not reach the caller.
        /// </summary>
        public void Persist()
        {
            try
            {
                AppDomainUtils.ApplicationData.SerializeXml(this, _configFileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the stored settings for xmlName. If the file is missing, unreadable or of
        /// another type, it returns a new instance with the defaults (structural, shaded, dimension
        /// framing on). Either way the result remembers xmlName for Persist.
        /// </summary>
        public static GraphicsConfig GetConfig(string xmlName)
        {
            try
            {
                var config = AppDomainUtils.ApplicationData.DeserializeXml(typeof(GraphicsConfig), xmlName) as GraphicsConfig;

                if (config != null)
                {
                    config._configFileName = xmlName;
                    return config;
                }
            }
            catch
            {
            }

            return new GraphicsConfig() { _configFileName = xmlName };

        }

        /// <summary>
        /// Applies the discipline and display style only where the view allows them to be changed.
        /// Each is set in its own try, so a failure setting the discipline does not skip the
        /// display style.
        /// </summary>
        public void SetView(View v)
        {
            try
            {
                if (v != null)
                {

                    try
                    {
                        if (v.CanModifyViewDiscipline())
                        {

                            if (StructuralDiscipline)
                            {
                                // Structural when the flag is set, Architectural otherwise; there
                                // is no other discipline choice.
                                v.Discipline = ViewDiscipline.Structural;
                            }
                            else
                            {
                                v.Discipline = ViewDiscipline.Architectural;
                            }
                        }
                    }
                    catch
                    {
                    }


                    try
                    {
                        if (v.CanModifyDisplayStyle())
                        {

                            if (ShadedDisplayStyle)
                            {
                                // ShadingWithEdges when shaded, hidden-line (HLR) otherwise.
                                v.DisplayStyle = DisplayStyle.ShadingWithEdges;
                            }
                            else
                            {
                                v.DisplayStyle = DisplayStyle.HLR;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

    }

    /// <summary>
    /// Caches configurations under four keys. The two V2 keys hold the light name/Guid list and the
    /// full MeasureConfiguration list. The other two hold settings built with and without a
    /// document.
    /// </summary>
    public static class SmartAssembliesCache
    {

        /// <summary>
        /// Fills the V2 light entry first, which also stores the V2 measure list. It then returns
        /// settings from one of two keys: the one for a given document has its dimension types
        /// initialised, the other does not. This keeps the two kinds from mixing.
        /// </summary>
        public static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFull(Document doc = null)
        {
            GetAllDimensioningConfigsLightV2();

            if (doc != null)
            {
                return GlobalCache.CacheManager.Get("SmartAssembliesDimensionConfigurations",
                    () => GetAllDimensioningConfigsFullInner(doc));
            }

            return GlobalCache.CacheManager.Get("SmartAssembliesDimensionConfigurations-NoDimensionTypesFilled",
                    () => GetAllDimensioningConfigsFullInner(doc));

        }

        public static List<MeasureConfiguration> GetAllDimensioningConfigsFullV2
             (Document doc = null)
        {
            // If this key has no value, the factory runs the V2 load. That load stores the measure
            // list under this same key and also returns it here.
            return GlobalCache.CacheManager.Get("SmartAssembliesDimensionConfigurationsV2",
             () =>
             {

                 List<MeasureConfiguration> measureConfigurations = new List<MeasureConfiguration>();

                 var repositories
                 = GetAllDimensioningConfigsFullInnerV2(out measureConfigurations);

                 return measureConfigurations;
             });
        }

        public static List<GarveDex.Common.Model.DisplayModel<GarveDex.Repository.Configuration.ConfigurationNameAndGuid>> GetAllDimensioningConfigsLightV2(Document doc = null)
        {
            // Asks the cache for the name/Guid list. Building it also stores the full measure list
            // as a side effect.
            List<GarveDex.Common.Model.DisplayModel<GarveDex.Repository.Configuration.ConfigurationNameAndGuid>> repositories = GlobalCache.CacheManager.Get("SmartAssembliesDimensionConfigurationsV2Light",
             () =>
             {

                 return GetAllDimensioningConfigsFullInnerV2(out List<MeasureConfiguration> measureConfigurations);


             });


            return repositories;

        }

        /// <summary>
        /// Loads both outputs in a single repository call. The measure list is written straight
        /// into the cache, and the display list is returned for the caller to cache.
        /// </summary>
        private static List<GarveDex.Common.Model.DisplayModel<GarveDex.Repository.Configuration.ConfigurationNameAndGuid>> GetAllDimensioningConfigsFullInnerV2(out List<MeasureConfiguration> measureConfigurations)
        {
            List<GarveDex.Common.Model.DisplayModel<GarveDex.Repository.Configuration.ConfigurationNameAndGuid>> repositories
                            = SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations(out measureConfigurations);

            GlobalCache.CacheManager.Set("SmartAssembliesDimensionConfigurationsV2", measureConfigurations);
            return repositories;
        }


        /// <summary>
        /// Reloads the V2 entries, then overwrites the key that matches whether a document was
        /// given. The other key keeps its old value.
        /// </summary>
        public static void RefreshDimensioningConfigsCache(Document doc = null)
        {

            RefreshDimensioningConfigsCacheV2();

            if (doc != null)
            {
                GlobalCache.CacheManager.Set("SmartAssembliesDimensionConfigurations", GetAllDimensioningConfigsFullInner(doc));
            }
            else
            {
                GlobalCache.CacheManager.Set("SmartAssembliesDimensionConfigurations-NoDimensionTypesFilled", GetAllDimensioningConfigsFullInner(doc));

            }

        }

        public static void RefreshDimensioningConfigsCacheV2(Document doc = null)
        {

            // Reloads from the repository and overwrites the light entry; the measure list is
            // stored inside the helper.
            GlobalCache.CacheManager.Set("SmartAssembliesDimensionConfigurationsV2Light", GetAllDimensioningConfigsFullInnerV2(out List<MeasureConfiguration> measureConfigurations));

        }

        /// <summary>
        /// Reads the base info of the stored configurations. If the repository holds none, defaults
        /// are added, and creating them persists them. With a document, the dimension types of each
        /// configuration are filled in.
        /// </summary>
        private static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFullInner(Document doc = null)
        {

            var repository = AssemblyWorkshopConfigRepository.GetRepository();

            List<SmartAssembliesSettingsVM> configs = repository.GetConfigBaseInfo();

            if (!repository.Configurations.Any())
            {
                configs.AddRange(CreateDefaultConfigurations());
            }

            if (doc != null)
            {
                ConfigManagerWorkShop.InitDimensionTypes(configs, doc);
            }

            return configs;

        }

        /// <summary>
        /// Always returns at least one configuration. Library examples are persisted under an empty
        /// name. If the library gives none, a placeholder named "-- Select Configuration --" is
        /// saved as "SelectConfiguration" and returned.
        /// </summary>
        public static List<SmartAssembliesSettingsVM> CreateDefaultConfigurations()
        {

            List<SmartAssembliesSettingsVM> configs = GetDefaultConfigurationFromLibrary();

            if (configs.Any())
            {
                configs.ForEachExt(c => { c.Persist(""); });
            }
            else
            {
                // Configuracion por defecto si no existen

                SmartAssembliesSettingsVM s = new SmartAssembliesSettingsVM();

                s.ConfigurationName = "-- Select Configuration --";

                s.Persist("SelectConfiguration");

                configs.Add(s);
            }


            return configs;

        }

        /// <summary>
        /// Loads two fixed example files from the library's Metric folder. The Sdim example is
        /// added first.
        /// </summary>
        private static List<SmartAssembliesSettingsVM> GetDefaultConfigurationFromLibrary()
        {
            string metricConfigPath = Path.Combine(Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath(), "Metric"), "Example Dimensioning.xml");


            SmartAssembliesSettingsVM exMetric = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), metricConfigPath) as SmartAssembliesSettingsVM;

            string metricConfigPathSdim = Path.Combine(Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath(), "Metric"), "Example with Sdim.xml");

            SmartAssembliesSettingsVM exMetricSdim = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), metricConfigPathSdim) as SmartAssembliesSettingsVM;


            List<SmartAssembliesSettingsVM> configs = new List<SmartAssembliesSettingsVM>();

            if (exMetricSdim != null)
                configs.Add(exMetricSdim);

            if (exMetric != null)
                configs.Add(exMetric);

            // Only when neither fixed file loads are numbered files tried.
            if (exMetricSdim == null && exMetric == null)
            {
                //Cargar más Configuraciones empezando por el consectivo 1
                int consectivo = 1;

                SmartAssembliesSettingsVM e = null;

                // Tries "1Example Dimensioning.xml", "2Example Dimensioning.xml" and so on,
                // stopping at the first file that is missing or does not deserialize. For example,
                // if files 1, 2 and 4 exist, it loads 1 and 2, stops at 3, and never reads 4.
                do
                {
                    e = null;

                    string metricConfigPathConsecutive = Path.Combine(Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath(), "Metric"), consectivo.ToString() + "Example Dimensioning.xml");
                    consectivo++;

                    if (File.Exists(metricConfigPathConsecutive))
                    {
                        e = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), metricConfigPathConsecutive) as SmartAssembliesSettingsVM;

                        if (e != null)
                        {
                            configs.Add(e);
                        }
                    }

                } while (e != null);


            }

            return configs;
        }
    }
}
