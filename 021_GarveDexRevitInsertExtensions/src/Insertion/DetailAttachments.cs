/*
 * Stores a map on a detail in Revit extensible storage, from the identifier of each element it is
 * attached to, to a connection type string. AddNewAttachment reads the current map, adds or
 * replaces one entry, and writes the whole map back in a new entity; the schema is created on
 * first use.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace GarveDex.Revit.InsertExtensions.Insertion;

/// <summary>
/// The elements a detail is attached to, kept on the detail: the unique id of each with the connection type.
/// </summary>
public static class DetailAttachments
{
    private static readonly Guid SchemaGuid = new Guid("5E0C1E39-7A44-4C55-9D53-3B7C2F0A8E61");
    private const string FieldName = "Attachments";

    public static void AddNewAttachment(this Element detail, Element attachTo, string connectionType)
    {
        if (detail == null || attachTo == null)
            return;
        var schema = GetOrCreateSchema();
        var attachments = GetAttachments(detail);
        // UniqueId is the key when present, else the numeric id; attaching the same element again
        // overwrites its connection type.
        attachments[attachTo.UniqueId ?? attachTo.Id.Value.ToString()] = connectionType;
        var entity = new Entity(schema);
        entity.Set(FieldName, attachments);
        detail.SetEntity(entity);
    }

    private static IDictionary<string, string> GetAttachments(Element detail)
    {
        var schema = Schema.Lookup(SchemaGuid);
        var entity = schema == null ? null : detail.GetEntity(schema);
        var attachments = entity?.IsValid() == true ? entity.Get<IDictionary<string, string>>(FieldName) : null;
        // No schema or no valid entity gives an empty map, so the first attachment starts a fresh
        // one.
        return attachments == null ? new Dictionary<string, string>() : new Dictionary<string, string>(attachments);
    }

    private static Schema GetOrCreateSchema()
    {
        var schema = Schema.Lookup(SchemaGuid);
        if (schema != null)
            return schema;
        var builder = new SchemaBuilder(SchemaGuid);
        builder.SetSchemaName("DetailAttachments");
        builder.AddMapField(FieldName, typeof(string), typeof(string));
        return builder.Finish();
    }
}
