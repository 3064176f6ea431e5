/*
 * Copies the parts of one framed host onto other hosts that FrameHostSameProfileFinder reports as
 * identical under the identical-host options, using CopyParts for each target. Execute takes the
 * source from the current stud or host selection. PromptToCopy takes it from a selected or
 * prompted element, replacing a part with its parent. PromptToCopyToPreselected also lets the user
 * narrow the targets by picking among the identical hosts. Every path ends in Copy, which closes
 * its progress window in a finally block even if a copy throws.
 */
#nullable disable
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.ElementUtils.SelectionFilter;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Copy;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;

public static class CopySheathingPaneling
{
	public static Result Execute(UIDocument uiDoc)
	{
		List<WallAndFrames> wallAndFramesFromStudOrHost = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", clearSelectionIfMoreThanOne: false);
		// Only a single host is accepted; selecting none or several returns Cancelled without
		// copying anything.
		if (wallAndFramesFromStudOrHost.Count != 1)
		{
			return Result.Cancelled;
		}
		FramingHost frameHost = wallAndFramesFromStudOrHost[0].FrameHost;
		if (frameHost == null)
		{
			return Result.Cancelled;
		}
		return CopySheathingPanelingToIdentical(uiDoc, frameHost);
	}

	public static Result PromptToCopy(UIDocument uiDoc)
	{
		Element selectedOrPrompt = GetSelectedOrPrompt(uiDoc);
		if (selectedOrPrompt == null)
		{
			return Result.Cancelled;
		}
		return CopySheathingPanelingToIdentical(uiDoc, new FramingHost(selectedOrPrompt));
	}

	public static Result PromptToCopyToPreselected(UIDocument uiDoc)
	{
		Element selectedOrPrompt = GetSelectedOrPrompt(uiDoc);
		if (selectedOrPrompt == null)
		{
			return Result.Cancelled;
		}
		FramingHost sourceFrameHost = new FramingHost(selectedOrPrompt);
		List<ProfileComparerData> identicalHosts = FrameHostSameProfileFinder.GetIdenticalHosts(uiDoc, sourceFrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
		// Any entry whose parent host is the source is dropped, so the source is neither offered
		// for picking nor copied onto itself.
		identicalHosts.RemoveAll((ProfileComparerData x) => x.Host.ParentHost.Id == sourceFrameHost.ParentHost.Id);
		// The pick filter only admits the parent hosts of the remaining identical hosts.
		PredefinedElementFilter selectionFilter = new PredefinedElementFilter(identicalHosts.Select((ProfileComparerData x) => x.Host.ParentHost).Cast<Element>().ToList());
		IList<Element> selectedHosts = SelectionUtils.PromptUserToSelectInModelMulti(uiDoc, ObjectType.Element, selectionFilter, Localization.GetString("globalCaptionSelectWallsToCopySplitPartsTo"));
		// Keeps only the identical hosts whose parent id the user picked; if nothing was picked
		// the list empties and Copy does no copying.
		identicalHosts.RemoveAll((ProfileComparerData x) => selectedHosts.All((Element s) => s.Id != x.Host.ParentHost.Id));
		Copy(sourceFrameHost, identicalHosts);
		return Result.Succeeded;
	}

	public static Element GetSelectedOrPrompt(UIDocument uiDoc, bool getMostParentIfPart = true, bool clearSelectionIfMoreThanOne = false)
	{
		Element element = SelectionUtils.GetElementFromSelectionOrPrompt(uiDoc.Document, FramedHostObjectSelectionManager.GetHostObjectSelectionFilter(includeParts: true), Localization.GetString("messageSelectFrameHost"), clearSelectionFirst: true, clearSelectionIfMoreThanOne);
		// A part is replaced by its parent element, so the FramingHost is built from the host
		// rather than from one of its parts.
		if (getMostParentIfPart && CategoryUtils.IsElementOfCategory(element, BuiltInCategory.OST_Parts))
		{
			element = PartUtilities.GetPartParent(element as Part);
		}
		return element;
	}

	private static Result CopySheathingPanelingToIdentical(UIDocument uiDoc, FramingHost sourceFrameHost)
	{
		List<ProfileComparerData> identicalHosts = FrameHostSameProfileFinder.GetIdenticalHosts(uiDoc, sourceFrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
		identicalHosts.RemoveAll((ProfileComparerData x) => x.Host.ParentHost.Id == sourceFrameHost.ParentHost.Id);
		Copy(sourceFrameHost, identicalHosts);
		return Result.Succeeded;
	}

	private static void Copy(FramingHost sourceFrameHost, List<ProfileComparerData> identicalHosts)
	{
		// The progress window is only shown when there is at least one target.
		if (identicalHosts.Count > 0)
		{
			Progress.Show(FramingLocalizationUtils.GetString("copyUpdateSheathingPanelingInIdentical", "Copy/Update Sheathing/Paneling in Identical Walls"));
		}
		int hostNumber = 1;
		try
		{
			foreach (ProfileComparerData identicalHost in identicalHosts)
			{
				// hostNumber++ passes the 1-based position before incrementing, so three targets
				// report positions 1, 2 and 3, each with the total 3.
				Progress.SetStatus(string.Format(Localization.GetString("globalMessageCopyingTo"), hostNumber++, identicalHosts.Count));
				new CopyParts(sourceFrameHost, identicalHost.Host).Copy();
			}
		}
		finally
		{
			Progress.Hide();
		}
	}
}
