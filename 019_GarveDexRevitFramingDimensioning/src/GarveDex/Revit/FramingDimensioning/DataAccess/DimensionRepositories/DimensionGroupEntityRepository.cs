using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.DataAccess.EntityRepository;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>The groups of dimensions a configuration made, kept on an element (the view).</summary>
    public class DimensionGroupEntityRepository : EntityRepository<DimensionGroup>
    {
        public DimensionGroupEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> key)
            : base(elementProvider, schemaProvider, key)
        {
        }
    }

    /// <summary>The groups of text notes made with the dimensions of a group (under its id).</summary>
    public class TextNotesGroupEntityRepository : EntityRepository<DimensionGroup>
    {
        public TextNotesGroupEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> key)
            : base(elementProvider, schemaProvider, key)
        {
        }
    }

    /// <summary>The groups of tags made with the dimensions of a group (under its id).</summary>
    public class TagEntityRepository : EntityRepository<DimensionGroup>
    {
        public TagEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> key)
            : base(elementProvider, schemaProvider, key)
        {
        }
    }

    /// <summary>The schemas of the groups' repositories: each one's factory names it.</summary>
    public class DimensionSchemaProvider : IProvider<Schema>
    {
        private readonly SchemaFactory _factory;

        public DimensionSchemaProvider(SchemaFactory factory)
        {
            _factory = factory;
        }

        public Schema Provide() => _factory.Provide();
    }

    public class TextNoteSchemaProvider : DimensionSchemaProvider
    {
        public TextNoteSchemaProvider(SchemaFactory factory) : base(factory)
        {
        }
    }

    public class TagsSchemaProvider : DimensionSchemaProvider
    {
        public TagsSchemaProvider(SchemaFactory factory) : base(factory)
        {
        }
    }

    public class SmartTagsSchemaProvider : DimensionSchemaProvider
    {
        public SmartTagsSchemaProvider(SchemaFactory factory) : base(factory)
        {
        }
    }
}
