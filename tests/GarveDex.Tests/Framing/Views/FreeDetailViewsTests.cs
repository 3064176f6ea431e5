using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Views;

public class FreeDetailViewsTests
{
    private readonly CopingModel _model = new CopingModel();

    private ViewSection FreeDetailView(Element host)
    {
        var view = _model.Document.Add(new ViewSection());
        new MakeshiftAssemblyIdentity(host.UniqueId).PersistOn(view);
        return view;
    }

    [Fact]
    public void TheViewsOfAHostThatIsGoneArePurgedAndTheOthersStay()
    {
        var kept = _model.Member(XYZ.Zero, new XYZ(10, 0, 0));
        var gone = _model.Member(XYZ.Zero, new XYZ(0, 10, 0));
        var keptView = FreeDetailView(kept);
        var goneView = FreeDetailView(gone);
        _model.Document.Add(new ViewSection());
        _model.Document.Delete(gone.Id);
        var groups = new Dictionary<string, List<ViewSection>>
        {
            { kept.UniqueId, CollectorUtils.GetElementsWithSchema<ViewSection>(_model.Document, MakeshiftAssemblyIdentityPersistance.SchemaGuid).FindAll(v => v.Id == keptView.Id) },
            { gone.UniqueId, new List<ViewSection> { goneView } }
        };

        new DetailViewMakeshiftAssemblyPurger(_model.Document).PurgeViewsWithNoHost(groups, true);

        Assert.Null(_model.Document.GetElement(goneView.Id));
        Assert.NotNull(_model.Document.GetElement(keptView.Id));
        Assert.Equal(new[] { kept.UniqueId }, groups.Keys);
        Assert.Single(groups[kept.UniqueId]);
    }
}
