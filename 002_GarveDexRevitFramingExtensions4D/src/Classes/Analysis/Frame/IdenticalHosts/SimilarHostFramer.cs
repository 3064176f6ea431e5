/*
 * Frames one chosen host and then copies its frames to similar hosts through CopyFramesToSimilar.
 * PromptToFrameIdentical narrows the user's selection to exactly one host object and builds the
 * instance. Frame either frames all layers or names only the Frame layer. If framing succeeded and
 * UniqueFrameFilter allows it, Frame then passes all frames or just the main frame on as the copy
 * source. An exception while prompting is swallowed and yields Cancelled, while one in Frame
 * yields Failed.
 */
#nullable disable
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;

public class SimilarHostFramer
{
	private readonly Func<List<FramingHost>, FrameLayerType, FrameLayerType, Result> _frameHostObjectsTwoLayers;

	private readonly UIDocument _uiDoc;

	private readonly bool _frameAllLayers;

	public SimilarHostFramer(UIDocument uiDoc, bool frameAllLayers)
	{
		_uiDoc = uiDoc;
		// Binds the two-layer method of a service created here, so every call through the delegate
		// uses that one service instance.
		_frameHostObjectsTwoLayers = new MultiHostFramingService(uiDoc).FrameHostObjectsTwoLayers;
		_frameAllLayers = frameAllLayers;
	}

	public static Result PromptToFrameIdentical(UIDocument uiDoc, string progressCaption, bool frameAllLayers = false)
	{
		Result result = Result.Cancelled;
		try
		{
			List<Autodesk.Revit.DB.HostObject> hostObjects = FramedHostObjectSelectionManager.PromptToSelectHostObjects(uiDoc);
			SelectionUtils.ClearSelection(uiDoc);
			if (hostObjects.Any())
			{
				if (hostObjects.Count > 1)
				{
					// With several hosts selected the user is asked for one; if that yields null
					// the list still holds several and the check below cancels.
					Autodesk.Revit.DB.HostObject hostObject = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);
					if (hostObject != null)
					{
						hostObjects.Clear();
						hostObjects.Add(hostObject);
					}
				}
				if (hostObjects.Count != 1)
				{
					return Result.Cancelled;
				}
				SimilarHostFramer similarHostFramer = new SimilarHostFramer(uiDoc, frameAllLayers);
				return similarHostFramer.Frame(new FramingHost(hostObjects.FirstOrDefault()), progressCaption);
			}
			return Result.Cancelled;
		}
		catch
		{
		}
		return result;
	}

	private Result Frame(FramingHost selectedHost, string copyToSimilarProgressCaption)
	{
		Result result = Result.Cancelled;
		try
		{
			if (UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
			{
				if (_frameAllLayers)
				{
					result = new MultiHostFramingService(_uiDoc).FrameHostObjects(new List<FramingHost> { selectedHost }, FrameLayerTypeUtils.GetAllLayersToFrame());
				}
				else
				{
					// Only the Frame layer is named; the second layer slot is filled with INVALID.
					result = _frameHostObjectsTwoLayers(new List<FramingHost> { selectedHost }, FrameLayerType.Frame, FrameLayerType.INVALID);
				}
				if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
				{
					WallAndFrames framesTo = null;
					if (_frameAllLayers)
					{
						framesTo = WallAndFrames.Get(selectedHost);
					}
					else
					{
						// Without all layers, only the main frame becomes the copy source; if
						// there is none, framesTo stays null and is passed on as is.
						TotalFrame mainFrame = TotalFrameUtils.GetMainFrame(selectedHost);
						if (mainFrame != null)
						{
							framesTo = new WallAndFrames(selectedHost);
							framesTo.AddFrame(mainFrame);
						}
					}
					// The frameAllLayers flag is also passed to the default copy options.
					return CopyFramesToSimilar.CopyToSimilar(framesTo, _uiDoc, copyToSimilarProgressCaption, CopyFrameOptions.GetDefaultOptions(_uiDoc, _frameAllLayers));
				}
			}
		}
		catch
		{
			result = Result.Failed;
		}
		return result;
	}
}
