/*
 * Builds the title and action list of a floating menu for adding, modifying and deleting bracing.
 * The constructor composes the title and clears a static flag, and Dispose sets that flag again.
 * The flag is shared by every instance, so Disposed describes the most recent construct or dispose
 * call, not one particular menu. CreateTaskActions is an iterator. Each time it is enumerated it
 * rebuilds the actions, checks whether the steel tool is active and reads the localized labels
 * again.
 */
using GarveDex.Common.Providers;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GarveDex.Revit.FloorPlus
{
    class AddModifyBracingViewModel : IMovableMenuViewMainVM, IDisposable
    {
        public string Title { get; set; }
        public static bool Disposed => _disposed;
        /// <summary>
        /// Static and true at type load, so Disposed reports true until the first instance is
        /// constructed. If two instances exist, disposing either one makes Disposed true for both.
        /// </summary>
        private static bool _disposed = true;

        /// <summary>
        /// Releases nothing. It only sets the shared flag that Disposed reads.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }

        public AddModifyBracingViewModel()
        {
            // Joins the component display name and the localized menu name with ". " between them.
            Title = $"{Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName()}. {Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenu")}";
            _disposed = false;
        }

        /// <summary>
        /// Deferred: no TaskAction is created until the sequence is enumerated, and a second
        /// enumeration yields new objects rather than the same ones.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // The steel tool gets three between-stud actions with steel labels and other tools get
            // two. The eight shared actions follow in both cases, so steel yields 11 items and
            // other tools yield 10.
            if (GLOBAL_STATE.IsSteelTool())
            {
                yield return new TaskAction(x => cAddBracingBetweenStuds.Execute(x), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsSteel"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStudsSteel"), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsTooltip")));
                yield return new TaskAction(x => cAddBracingBetweenStudsInternal.Execute(x), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternalSteel"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternalSteel"), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternalTooltip")));
                yield return new TaskAction(x => cAddBracingBetweenStudsCenterNonContinious.Execute(x), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsCenterNonContinious"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStudsExternalSteel"), Core.GetTooltip("cAddBracingBetweenStudsExternalSteel")));
            }
            else
            {
                yield return new TaskAction(x => cAddBracingBetweenStuds.Execute(x), Ac.Mui.Localization.GetString("cAddBracingBetweenStuds"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStuds"), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsTooltip")));
                yield return new TaskAction(x => cAddBracingBetweenStudsInternal.Execute(x), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternal"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternal"), Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternalTooltip")));
            }

            // From here on the tooltip body comes from Core.GetTooltip, while the label still
            // comes from the localization lookup.
            yield return new TaskAction(x => cAddCornerBraceExternalSide.Execute(x), Ac.Mui.Localization.GetString("cAddCornerBraceExternalSide"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddCornerBraceExternalSide"), Core.GetTooltip("cAddCornerBraceExternalSide")));
            yield return new TaskAction(x => cAddCornerBraceInternalSide.Execute(x), Ac.Mui.Localization.GetString("cAddCornerBraceInternalSide"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddCornerBraceInternalSide"), Core.GetTooltip("cAddCornerBraceInternalSide")));
            yield return new TaskAction(x => cAddCornerBrace.Execute(x), Ac.Mui.Localization.GetString("cAddCornerBrace"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cAddCornerBrace"), Core.GetTooltip("cAddCornerBrace")));
            yield return new TaskAction(x => cModifyBrace.Execute(x), Ac.Mui.Localization.GetString("cModifyBrace"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cModifyBrace"), Core.GetTooltip("cModifyBrace")));
            yield return new TaskAction(x => cDeleteBrace.Execute(x), Ac.Mui.Localization.GetString("cDeleteBrace"), "0", new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteBrace"), Core.GetTooltip("cDeleteBrace")));
            // The last three actions pass "1" instead of "0" as the third argument, which
            // separates them from every action before them.
            yield return new TaskAction(x => cAutoAddBracesBetweenTwo.Execute(x), Ac.Mui.Localization.GetString("cAutoAddBracesBetweenTwo"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cAutoAddBracesBetweenTwo"), Ac.Mui.Localization.GetString("cAutoAddBracesBetweenTwoTooltip")));
            yield return new TaskAction(x => cModifyBraceGroup.Execute(x), Ac.Mui.Localization.GetString("cModifyBraceGroup"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cModifyBraceGroup"), Ac.Mui.Localization.GetString("cModifyBraceGroupTooltip")));
            yield return new TaskAction(x => cDeleteBraceGroup.Execute(x), Ac.Mui.Localization.GetString("cDeleteBraceGroup"), "1", new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteBraceGroup"), Ac.Mui.Localization.GetString("cDeleteBraceGroupTooltip")));
        }
    }
}
