/*
 * Decides whether an element belongs to those frames of one host that lie in the framing layer a
 * view is set up for. At construction it reads the view's layer type, finds the host type's layers
 * of that type and collects the host's frames in them. Passes then only checks an element against
 * that fixed list.
 */
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using GarveDex.CompoundStructureExtensions.Classes;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag;

public class FilterOnlyCurrentLayerElements
{
    /// <summary>
    /// Filled once by Init, and a frame can appear more than once when several layers select it.
    /// </summary>
    private readonly List<TotalFrame> _allowedFrames = new List<TotalFrame>();
    private readonly WallAndFrames _hostWithFrames;
    /// <summary>
    /// When true, keeps the frames that do not lie in a selected layer instead of those that do.
    /// </summary>
    private readonly bool _reverse;

    public FilterOnlyCurrentLayerElements(WallAndFrames hostWithFrames, View view, bool reverse = false)
    {
        _hostWithFrames = hostWithFrames;
        _reverse = reverse;
        Init(view);
    }

    private void Init(View v)
    {
        var frameLayerType = AssemblyViewConfigItem.GetLayerType(v);
        var hostObjAttributes =
            HostObjectUtilities.GetHostObjectType(_hostWithFrames.FrameHost
                .ParentHost);
        var hostObjectLayersInfo =
            HostObjectAttrbutesAndLayerInfo
                .GetHostObjectLinkInfoUpdatedLightweightVersion(hostObjAttributes, null);
        var selectedElements = hostObjectLayersInfo.LayerInfo.FindAll(x => x.FramingLayerType == frameLayerType);
        // A view with layer type None selects every layer of the host type.
        if (frameLayerType == Frame.Layers.FrameLayerType.None)
        {
            selectedElements = hostObjectLayersInfo.LayerInfo;
        }

        if (frameLayerType == FrameLayerType.None)
        {
            selectedElements = hostObjectLayersInfo.LayerInfo;
        }

        // Each layer is compared separately, so with _reverse a frame is added once for every
        // selected layer it does not match.
        foreach (var layer in selectedElements
                     .Select(x => x.FindInType(hostObjAttributes, -1)).ToList())
        {
            var frames = _reverse
                ? _hostWithFrames.Frames.FindAll(x =>
                    !LayerComparer.IsEqual(_hostWithFrames.FrameHost.Document, x.LayerInfo, layer))
                : _hostWithFrames.Frames.FindAll(x =>
                    LayerComparer.IsEqual(_hostWithFrames.FrameHost.Document, x.LayerInfo, layer));
            _allowedFrames.AddRange(frames);
        }
    }

    public bool Passes(Element element)
    {
        try
        {
            // An empty allowed list makes every element fail.
            return _allowedFrames.Any(x => SearchInFrameUtils.IsFrameContainingElement(x, element));
        }
        catch
        {
            //ignored
        }

        // If the check throws, the element is let through.
        return true;
    }
}
