/*
 * Lazily builds one GeneralElementSchema for SMOneByOneElementNumber records, with a fixed GUID,
 * name, documentation and field name. It hands the same instance back on every later Provide call
 * of this provider object.
 */
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementUtils.PersistanceUtils;

using System;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas
{
    public class SMOneByOneElementNumberSchemaProvider : IProvider<GeneralElementSchema<SMOneByOneElementNumber>>
    {
        private GeneralElementSchema<SMOneByOneElementNumber> _schemaInstance;

        public GeneralElementSchema<SMOneByOneElementNumber> Provide()
        {
            _schemaInstance ??= new GeneralElementSchema<SMOneByOneElementNumber>(
                new Guid("5983CF64-B41B-45C8-B295-4052D54E420F"),
                "Tools4Revit_SMOneByOneElementNumberSchema",
                "Schema for Sort Mark one by one marking",
                "SMOneByOneElementNumberInfo");


            return _schemaInstance;
        }
    }
}
