/*
 * Stores groups of tag element ids for one view in a repository. Groups are keyed by their ID and
 * use the schema named "SmartTagsRepository". SaveTagInstancesGroup records the tags one tagging
 * run created, together with the configuration and tagged elements. Delete and DeleteAll read the
 * mapping of serialized groups, remove entries, delete the listed elements from the document and
 * write the mapping back. DeleteAll first clears legacy tags kept as XML in the view parameter
 * "SmartViewTags".
 */
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using GarveDex.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// ReSharper disable SuggestBaseTypeForParameter

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

public class ViewTagGroupsPersister
    : DimensionGroupEntityRepository
{
    private readonly View _view;

    /// <summary>
    /// At least one argument must be non-null: with no customView, a null uiApp throws
    /// NullReferenceException here.
    /// </summary>
    public ViewTagGroupsPersister(View customView = null, UIApplication uiApp = null)
        : base(new QuickProvider<Element>(customView ?? uiApp.ActiveUIDocument.ActiveView),
              new SmartTagsSchemaProvider(new SchemaFactory("SmartTagsRepository")), dg => dg.ID)
    {
        _view = customView ?? uiApp.ActiveUIDocument.ActiveView;
    }

    public bool SaveTagInstancesGroup(TaggingConfiguration taggingConfiguration,
        List<ElementInDocument> taggedElements, List<ViewTagInstance> tagInstances)
    {
        // Saves nothing and returns false for an empty run, so callers can tell whether a group
        // was stored.
        if (tagInstances.Count == 0)
            return false;

        var dimensionGroup = new DimensionGroup();

        dimensionGroup.ConfigID = taggingConfiguration.ID;
        dimensionGroup.ConfigName = taggingConfiguration.Name;
        // ToList copies the caller's list, so later changes to it do not alter the saved group.
        dimensionGroup.ElementsInDocument = taggedElements.ToList();

        foreach (var viewTagInstance in tagInstances) dimensionGroup.Dimensions.Add(viewTagInstance.TagID);

        Save(dimensionGroup);
        return true;
    }

    public override void Delete(object id)
    {
        // The id must be a boxed Guid; any other type throws InvalidCastException.
        var id_ = (Guid)id;

        var groups = GetMapping();
        if (groups.Count == 0) return;

        if (!groups.ContainsKey(id_)) return;

        // Each mapping value is the group's XML. It is deserialized only to learn which dimension
        // ids to delete.
        var group = Serializer.DeserializeXml(groups[id_], typeof(DimensionGroup), true) as DimensionGroup;
        groups.Remove(group.ID);

        foreach (var dimension in group.Dimensions)
        {
            // Each stored dimension is cast to int and looked up; ids with no element left in the
            // document are skipped.
            var DimID = (int)dimension;

            var Dimension = _doc.GetElement(DimID);
            if (Dimension != null) Dimension.DeleteElement();
        }

        // Written back only after the elements are deleted; unknown ids return earlier without
        // touching the mapping.
        SetMapping(groups);
    }

    /// <summary>
    /// Legacy tags live as serialized ViewTags in a view parameter. After deletion the list is set
    /// to null and persisted.
    /// </summary>
    private void DleteAllOldStyle()
    {
        var viewTags = ViewTags.GetViewTags(_view, "SmartViewTags");
        if (viewTags.TagInstances.Count > 0)
        {
            viewTags.DeleteTags(_doc);
            viewTags.TagInstances = null;
            viewTags.Persist(_view, "SmartViewTags");
        }
    }

    public void DeleteAll()
    {
        DleteAllOldStyle();

        var mapping = GetMapping();
        if (mapping.Count == 0)
            return;

        // Groups come from base.Get(), but their XML is read from the mapping fetched once above.
        foreach (var dimensionGroup in base.Get())
        {
            var id = dimensionGroup.ID;
            var group = Serializer.DeserializeXml(mapping[id], typeof(DimensionGroup), true) as DimensionGroup;
            mapping.Remove(id);

            if (group != null)
            {
                var ids = new List<ElementId>();
                foreach (var dimension in group.Dimensions)
                {
                    var dimID = (int)dimension;

                    var element = _doc.GetElement(dimID);
                    if (element != null) ids.Add(element.Id);
                }

                // Existing ids are collected first and deleted in one call.
                ids.DeleteElements(_doc);
            }

            // The mapping is rewritten after each group, with every entry handled so far removed.
            SetMapping(mapping);
        }
    }
}
