/*
 * Filters elements by the number record stored on each of them through the schema provider.
 * Belongs rejects an element only when the record's ConfigurationGUID and LastConfigNumberGUID
 * both equal the values given to the constructor. Elements without a record, with other GUIDs, or
 * whose read throws are kept. The Schema is fetched once in the constructor and reused for every
 * element.
 */
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementUtils.PersistanceUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.FIlter
{
    
    public class SMOneByOneElementConfigGuidFilter : IFilter<Element>
    {

        public string Name { get; set; }
        public string Guid { get; set; } = "A1AFA3C1-AADB-45AB-978A-3358BAB1E130";

        private string _configurationGuid;
        private string _lastConfigNumberGUID;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        private Schema _schema;
        public SMOneByOneElementConfigGuidFilter(IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider, string configurationGuid, string lastConfigNumberGUID)
        {
            this._elementNumberSchemaProvider = elementNumberSchemaProvider;
            this._configurationGuid = configurationGuid;
            this._lastConfigNumberGUID = lastConfigNumberGUID;
            this._schema = this._elementNumberSchemaProvider.Provide().GetOrCreateSchema();
        }
        /// <summary>
        /// A missing record makes both GUIDs null. So if the constructor got null for both values,
        /// an element with no record is rejected rather than kept.
        /// </summary>
        public bool Belongs(Element item)
        {
            try
            {
                var info = _elementNumberSchemaProvider.Provide().GetInfo(item, _schema);
                if (info?.ConfigurationGUID == _configurationGuid)
                {
                    if (info?.LastConfigNumberGUID == _lastConfigNumberGUID)
                    {
                        return false;
                    }
                }
            }
            catch { }
            return true;
        }

        public void Reset()
        {

        }
    }
}
