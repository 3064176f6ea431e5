/*
 * Checks that parameter descriptions for a list of categories are collected from the matching
 * instances and their types. Each parameter name comes back once, however many elements carry it,
 * and each is tagged with where it comes from. A small document holds one wall type with a Width,
 * two walls with Mark and Panel, and a floor with an extra parameter. The floor's parameter must
 * stay out, because only walls are asked for.
 */
using System.Collections.Generic;
using System.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Filtering;
using GarveDex.BimCore.Filtering.ElementFilters;
using GarveDex.BimCore.Services.ElementFilterProviders;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.ElementExtentions;
using Xunit;

namespace GarveDex.Tests.CoreLibraries;

public class ParamInfosProviderTests
{
    [Fact]
    public void ParametersOfTheCategoriesElementsAndTypesAreCollectedOnce()
    {
        var doc = new Document();
        var type = doc.Add(new ElementType { Category = doc.Settings.Categories[BuiltInCategory.OST_Walls] });
        type.AddParameter(new Parameter(new InternalDefinition("Width"), StorageType.Double, 0.5));
        Element Wall(string number, BuiltInCategory category = BuiltInCategory.OST_Walls)
        {
            var element = doc.Add(new Element { Category = doc.Settings.Categories[category] });
            element.SetTypeId(type.Id);
            element.AddParameter(new Parameter(new InternalDefinition("Mark", BuiltInParameter.DOOR_NUMBER), StorageType.String, number));
            element.AddParameter(new Parameter(new ExternalDefinition("Panel", new System.Guid("6f1c7d3e-0000-4000-8000-000000000001")), StorageType.Integer, 1));
            return element;
        }
        var first = Wall("W1");
        var second = Wall("W2");
        // Same type, but a floor: its "Floor only" parameter is absent from the expected names, so
        // the category list bounds the search.
        Wall("F1", BuiltInCategory.OST_Floors).AddParameter(new Parameter(new InternalDefinition("Floor only"), StorageType.String, "x"));

        var distinct = new CompositeElementAndFilter<Element>();
        distinct.Filters.Add(new DistinctElementFilter());
        var filter = new MultiCompositeElementFilter();
        filter.Filters.Add(distinct);
        // A fresh Application gives this UIApplication its own session, so the active document set
        // here is not seen by sessions built in other tests.
        var infos = new ParamInfosByCategoriesProvider(new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(doc) }),
            new CategoryNotTypeElementsFilterProvider(false), filter).Provide(new List<BuiltInCategory> { BuiltInCategory.OST_Walls }).ToList();

        // Each name appears once, although both walls carry Mark and Panel.
        Assert.Equal(new[] { "Mark", "Panel", "Width" }, infos.Select(x => x.Name).OrderBy(x => x));
        var mark = infos.Single(x => x.Name == "Mark");
        Assert.Equal("DOOR_NUMBER-BuiltIn--1--1000003", mark.Uid);
        // The description is shared, but reading it through the second wall returns that wall's
        // own value.
        Assert.Equal("W2", mark[second, false, false, false]);
        Assert.Equal(ParameterSource.SHARED, infos.Single(x => x.Name == "Panel").Source);
        var width = infos.Single(x => x.Name == "Width");
        Assert.Equal(ParameterSource.Type, width.Source);
        Assert.Equal(0.5, width[first, false, false, false]);
    }
}
