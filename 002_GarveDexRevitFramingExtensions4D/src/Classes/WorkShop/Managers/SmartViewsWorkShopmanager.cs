/*
 * Workshop configuration manager for smart views, stored as XML and persisted through the
 * repository interfaces. It holds the same sheet, tag, take-off and schedule templates as the
 * default manager, but its view configuration is a SmartViewConfig. Assigning SmartViewsConfig
 * subscribes this manager to change events from every item and from every item's view template.
 * Those events re-run the uniqueness check, and Persist saves only when that check passes. Unlike
 * the default manager, its property setters raise no change notifications.
 */
using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes;
using System.ComponentModel;
using Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Configuration.Interfaces;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    [Serializable]
    public class SmartViewsWorkShopmanager : WorkShopmanagerBase, IWorkShopmanager, IXmlConfiguration, IXmlConfigurationWithPersistance<SmartViewsWorkShopmanager>
    {

        SheetTemplateConfigItem _sheetConfig;
        TagTemplateConfigItem _tagConfig;
        MaterialTakeOffTemplateConfigItem _takeOffConfig;
        ScheduleTemplateConfigItem _scheduleConfig;
        private ScheduleTemplateConfigItem _singleScheduleConfig;
        private SmartViewConfig _assemblyViewsConfig;



        /// <summary>
        /// Used by XML deserialization; the item event handlers are attached later, when the
        /// deserializer assigns SmartViewsConfig.
        /// </summary>
        public SmartViewsWorkShopmanager()
        {

        }
        public bool Persist(string name="")
        {
            // The && short-circuits, so base.Persist is never called, and false is returned, when
            // any items fail the uniqueness check.
            return SmartViewsConfig.IsAllItemsUniquelyComparable() && base.Persist(name);
        }

        /// <summary>
        /// Each handler is removed before it is added. A new delegate for the same instance and
        /// method compares equal, so calling this method repeatedly still leaves one subscription
        /// per item, not several.
        /// </summary>
        private void RefreshConfigValuesAfterReadFromFile()
        {

            try
            {
                // Each loop has its own try, so a failure while wiring the items does not stop the
                // view templates from being wired. A null SmartViewsConfig also ends up in these
                // catches.
                try
                {
                    foreach (SmartViewConfigItem item in SmartViewsConfig.AssemblyViewConfigItems)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(this.OnItemPropertyChanged);
                        item.PropertyChanged += new PropertyChangedEventHandler(this.OnItemPropertyChanged);
                    }



                }
                catch
                {
                }
                try
                {
                    foreach (SmartViewConfigItem item in SmartViewsConfig.AssemblyViewConfigItems)
                    {
                        // Items without a view template are skipped; only existing templates get
                        // the handler.
                        if (item.ViewTemplate != null)
                        {
                            item.ViewTemplate.PropertyChanged -= new PropertyChangedEventHandler(this.OnItemPropertyChanged);
                            item.ViewTemplate.PropertyChanged += new PropertyChangedEventHandler(this.OnItemPropertyChanged);
                        }
                    }
                }
                catch
                {
                }

            }
            catch { }
        }

        public ScheduleTemplateConfigItem SingleScheduleConfig
        {
            get { return _singleScheduleConfig; }
            set { _singleScheduleConfig = value; }
        }

        /// <summary>
        /// The setter rewires event handlers every time it runs, including when the XML
        /// deserializer sets it, so loaded items report changes right away.
        /// </summary>
        public SmartViewConfig SmartViewsConfig
        {
            get => _assemblyViewsConfig;
            set
            {
                _assemblyViewsConfig = value;
                RefreshConfigValuesAfterReadFromFile();
            }

        }
        [XmlIgnore]
        public IViewConfig ViewsConfig
        {
            get { return _assemblyViewsConfig; }
        }


        public override ScheduleTemplateConfigItem ScheduleConfig
        {
            get { return _scheduleConfig; }
            set { _scheduleConfig = value; }
        }

        public override MaterialTakeOffTemplateConfigItem TakeOffConfig
        {
            get { return _takeOffConfig; }
            set { _takeOffConfig = value; }
        }

        public override TagTemplateConfigItem TagConfig
        {
            get { return _tagConfig; }
            set { _tagConfig = value; }
        }

        public override SheetTemplateConfigItem SheetConfig
        {
            get { return _sheetConfig; }
            set { _sheetConfig = value; }
        }


        public void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Items and their view templates both report to this handler, so one list filters
                // names from both. Compared with the default manager it also reacts to
                // CreateFreeView and ViewTemplate. The check result is discarded and exceptions
                // are swallowed.
                if (e.PropertyName == "AssemblieViewType" ||
                     e.PropertyName == "ViewTemplateId" ||
                     e.PropertyName == "CreateView" ||
                     e.PropertyName == "CreateFreeView" ||
                     e.PropertyName == "ViewTemplate" ||

                     e.PropertyName == "LayerType" ||
                     e.PropertyName == "ViewNumber" ||
                     e.PropertyName == "SheetNumberPostfix" ||
                     e.PropertyName == "SheetNumberPrefix"
                    )
                {
                    SmartViewsConfig.IsAllItemsUniquelyComparable();
                }
            }
            catch { }
        }
        /// <summary>
        /// Pairs the base class GUID and ConfigurationName into one value that identifies this
        /// configuration.
        /// </summary>
        public GuidAndName GetConfigurationData()
        {
            return new GuidAndName(GUID, ConfigurationName);
        }

    }
}
