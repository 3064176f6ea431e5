using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;

/// <summary>
/// Changes or deletes the brace group of a picked member (a brace or bridging nogging of the group).
/// </summary>
public class BraceGroupModifier
{
    private readonly UIDocument _uiDoc;

    public BraceGroupModifier(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }

    /// <summary>
    /// The picked group's settings open in the configuration dialog; OK rebuilds the group by them. Cancelled where
    /// the pick is cancelled.
    /// </summary>
    public Result PromptToModify()
    {
        return PickGroup(out var wallAndFrames, out var group) ? ShowSettings(wallAndFrames, group) : Result.Cancelled;
    }

    /// <summary>The picked group's members are deleted, and its record on the frame.</summary>
    public Result PromptToDelete()
    {
        if (!PickGroup(out var wallAndFrames, out var group))
            return Result.Cancelled;
        var frame = wallAndFrames.Frames[0];
        group.Items.ForEach(x => x.RemoveAllBeams(_uiDoc.Document));
        frame.BracingGroupManager.Groups.Remove(group);
        frame.PersistOn(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer);
        return Result.Succeeded;
    }

    /// <summary>
    /// Places the group's braces (and bridging noggings) anew by its settings, cuts them and marks them, as its
    /// creator does, and stores the frame.
    /// </summary>
    public static void Rebuild(FramingHost frameHost, TotalFrame frame, BraceGroup group)
    {
        var doc = frameHost.Document;
        var width = frame.LayerInfo.GetCurrentLayerWidth();
        var symbol = group.Settings.GetFramingSymbol(doc, width);
        var symbolAdditional = group.Settings.AddBridgingNogging ? group.Settings.HorizontalType.GetFramingSymbol(doc, width) : null;
        // The stored frame keeps no curves: a brace's line is its beam's.
        foreach (var item in group.Items.Where(x => x.ProfileCurve != null && x.ProfileCurve.GetCurve() == null))
            item.ProfileCurve.SetCurve(item.GetFirstFramingBeam(doc)?.GetLocationCurveLineAsCopy());
        var updater = new BraceGroupUpdater(frame, frameHost, frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc, width));
        updater.CreateUpdate(group, symbol, symbolAdditional);
        updater.CutBraceGroup(group);
        FrameMarker.GetFrameMarker(frame, frameHost).SetBraceGroupsMarks(frame);
        frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
    }

    private bool PickGroup(out WallAndFrames wallAndFrames, out BraceGroup group)
    {
        group = null;
        var element = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element,
            new BraceGroupElementSelectionFilter(new StudSelectionFilter(true)), FramingLocalizationUtils.GetString("messageSelectStud"));
        wallAndFrames = element == null ? null : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(element);
        var frame = wallAndFrames?.Frames?.FirstOrDefault();
        var segment = Services.Search.SegmentsInFameExtensions.FindBracingGroupSegmentByBeamUid(frame, element?.UniqueId);
        group = segment == null ? null : frame.BracingGroupManager.Groups.FirstOrDefault(x => x.Items.Contains(segment));
        return group != null;
    }

    // the window (WPF) in a method of its own: the pick above runs without loading it
    [MethodImpl(MethodImplOptions.NoInlining)]
    private Result ShowSettings(WallAndFrames wallAndFrames, BraceGroup group) =>
        MainWindow.ShowToModify(_uiDoc.Document, wallAndFrames.Frames[0], Ac.Mui.Localization.GetString("cModifyBraceGroup"),
            (window, beamCache) => window.Init(group, wallAndFrames.Frames[0], _uiDoc.Document, beamCache),
            () => Rebuild(wallAndFrames.FrameHost, wallAndFrames.Frames[0], group));
}
