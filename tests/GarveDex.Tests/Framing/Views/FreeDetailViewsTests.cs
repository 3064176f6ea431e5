using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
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
    public void PurgeFreeDetailViewsDeletesTheViewsOfHostsThatAreGoneAndKeepsTheOthers()
    {
        var kept = _model.Member(XYZ.Zero, new XYZ(10, 0, 0));
        var gone = _model.Member(XYZ.Zero, new XYZ(0, 10, 0));
        var keptView = FreeDetailView(kept);
        var goneView = FreeDetailView(gone);
        var plainView = _model.Document.Add(new ViewSection());
        _model.Document.Delete(gone.Id);

        var core = new Core { UiApp = _model.UiApp, Action = nameof(cPurgeFreeDetailViews), TransactionName = nameof(cPurgeFreeDetailViews) };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        Assert.Null(_model.Document.GetElement(goneView.Id));
        Assert.NotNull(_model.Document.GetElement(keptView.Id));
        Assert.NotNull(_model.Document.GetElement(plainView.Id));
    }

    [Fact]
    public void TheHostsOfFreeDetailViewsArePickedHostsFramedOrNot()
    {
        var unframed = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        _model.UiApp.ActiveUIDocument.Selection.AddPick(unframed.Id);

        var hosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(_model.UiApp.ActiveUIDocument);

        Assert.Equal(new[] { unframed.UniqueId }, hosts.ConvertAll(x => x.FrameHost.UniqueId));
    }
}
