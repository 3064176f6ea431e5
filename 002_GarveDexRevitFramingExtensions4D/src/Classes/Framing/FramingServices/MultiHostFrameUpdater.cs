using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Mui = Ac.Mui;

using GarveDex.ElementUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GlobalCache = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFrameUpdater
    {
        private readonly Document _doc;
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Initializes new instance of MultiHostFrameUpdater
        /// </summary>
        /// <param name="uiDoc"></param>
        public MultiHostFrameUpdater(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
            _uiDoc = uiDoc;
        }

        public Result UpdateFrame()
        {
            var result = Result.Succeeded;
            try
            {
                var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc, "", false, false, false,
                            false, false, true);
                hosts = SortUtilities.SortByLevelAndId(hosts);
                _uiDoc.ClearSelection();
                result = UpdateFrame(hosts);
            }
            catch { }
            finally
            {
                if (Progress.IsShown) Progress.Hide();
            }
            return result;
        }
        public Result UpdateFrame(List<WallAndFrames> selectedWalls)
        {
            var result = Result.Succeeded;
            try
            {
                if(selectedWalls.Count > 0)
                {
                    Progress.Show(Mui.Localization.GetString("messageUpdatingFrame"), true, false);
                    Progress.ShowCancelButton();
                    var xx = 0;
                    foreach (var f in selectedWalls)
                    {
                        Progress.SetStatus(string.Format(
                            FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames"), ++xx, selectedWalls.Count,
                            f.FrameHost.DirectFrameHost.Id.IntOrLong(), f.FrameHost.DirectFrameHost.GetMark()));
                        if (GlobalCache.CacheManager.IsSet("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + f.FrameHost.DirectFrameHost.UniqueId))
                        {
                            f.Frames = TotalFrameUtils.GetTotalFramesFromElement(f.FrameHost);
                        }
                        var action = FrameAction.Update;
                        {
                            f.SortFrames();
                            foreach (var t in f.Frames)
                            {
                                if (t.LayerInfo != null && t.LayerInfo.MainLayer != null)
                                {
                                    GlobalTransaction.CommitOnlyTransaction();
                                    TransactionGroup tr = new TransactionGroup(_doc);
                                    try
                                    {
                                        tr.Start(ConfigAppDomain.GetComponentDisplayName() +  "Inner");
                                    }
                                    catch { }
                                    GlobalTransaction.CommitTransactionWallPlus();
                                    try
                                    {
                                        if (action == FrameAction.Update)
                                        {
                                            FramingUpdater updater = new FramingUpdater(f.FrameHost, t);
                                            updater.UpdateFrame(t, false);
                                        }
                                    }
                                    catch { }
                                    GlobalTransaction.CommitTransactionWallPlus();
                                    try
                                    {
                                        if (Progress.IsShown && Progress.WasTerminatedByUser) { tr.RollBack(); }
                                        else { tr.Assimilate(); }
                                    }
                                    catch { }
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        return Result.Cancelled;

                                    if(selectedWalls.Count > 1)
                                    {
                                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);//Selection and plate camera change and try to access it, but not in valid range
                                    }
                                }
                                else
                                {
                                    Progress.Hide(false);
                                    FrameActionUtils.FrameHostStructureChanged(f.FrameHost);
                                    Progress.Show(false);
                                }
                            }
                        }
                    }
                }

            }
            catch { }
            finally
            {
                if(Progress.IsShown) Progress.Hide();
            }
            return result;
        }
    }
}
