/*
 * Builds the entries of the Edit Elements menu. The set depends on the floor type.
 * CreateMenu.IsConcrete decides whether the buttons that open the Align and Split floating menus
 * appear. GLOBAL_STATE.IsFloorConcrete() hides the stud, delete, restore and void-cut commands.
 * CreateMenu.IsSteel switches the icon set to the Metal resource folder. Every entry pairs a
 * command's Execute with a localized label, a tooltip body taken from the key plus "Tooltip", and
 * a pack-URI icon. Construction and Dispose toggle a static flag in the same way as the other menu
 * view models.
 */
using System;
using System.Collections.Generic;
using GarveDex.Common.Wpf.Utilities;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Studs;
using GarveDex.Revit.FloorPlus.Menu;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus
{
    internal class EditElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// Shared by all instances because it is static. It is true before construction and after
        /// any instance's Dispose, and false only between a constructor and the next Dispose.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        #endregion

        #region Constructor

        public void Dispose() => _disposed = true;

        public EditElementsViewModel()
        {
            // Unlike the Align and Split menus, this title has no component display name prefix,
            // only the localized caption.
            Title = Localization.GetString("cEditElements");
            _disposed = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Iterator method, so nothing runs when it is called. The flags and folder are read when
        /// enumeration starts, and IsFloorConcrete() is checked again at each of its three tests.
        /// Enumerating twice can therefore give different entries if the state changes in between.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            var isConcrete = CreateMenu.IsConcrete;
            // For steel the path ends in "EditElementsIconsMetal/"; otherwise it ends in
            // "EditElementsIcons/". For example, the align icon resolves to
            // ".../Resources/EditElementsIconsMetal/1.Align Elements32x32.png" for steel.
            string concreteOrMetalFolder = CreateMenu.IsSteel ? "Metal" : "";
            string imagesFolder = "pack://application:,,,/GarveDex.Revit.FloorPlus;component/Resources/EditElementsIcons" + concreteOrMetalFolder + "/";

            // Uses the CreateMenu.IsConcrete value captured above, not GLOBAL_STATE. These two
            // entries open the other floating menus and use 32-pixel icons, matching the "32x32"
            // in their file names. The remaining entries use 16.
            if (!isConcrete)
            {
                yield return new TaskAction(x => cShowAlignElementsFloatingMenu.Execute(x),
                  Localization.GetString("cShowAlignElementsFloatingMenu"), "0",
                  new CustomTooltip(Localization.GetString("cShowAlignElementsFloatingMenu"), Localization.GetString("cShowAlignElementsFloatingMenuTooltip")),
                  $"{imagesFolder}1.Align Elements32x32.png", "32");

                yield return new TaskAction(x => cShowSplitElementsFloatingMenu.Execute(x),
                  Localization.GetString("cShowSplitElementsFloatingMenu"), "0",
                  new CustomTooltip(Localization.GetString("cShowSplitElementsFloatingMenu"), Localization.GetString("cShowSplitElementsFloatingMenuTooltip")),
                  $"{imagesFolder}2.Split Elements32x32.png", "32");

            }

            // This check and the later two go through GLOBAL_STATE rather than the captured
            // isConcrete, so the two concrete tests are independent sources.
            if (!GLOBAL_STATE.IsFloorConcrete())
            {
                yield return new TaskAction(x => cMoveStuds.Execute(x),
                    Localization.GetString("cMoveStuds"), "1",
                    new CustomTooltip(Localization.GetString("cMoveStuds"), Localization.GetString("cMoveStudsTooltip")),
                    $"{imagesFolder}3.Move Studs16x16.png", "16");
            }

            // Yielded regardless of either concrete check, together with TrimmExtend, CutBeams,
            // CutBeamEnds, CutWithBeamEnds and UnCutBeams.
            yield return new TaskAction(x => cTrimToFace.Execute(x),
                Localization.GetString("cTrimToFace"), "1",
                new CustomTooltip(Localization.GetString("cTrimToFace"), Localization.GetString("cTrimToFaceTooltip")),
                $"{imagesFolder}4.Trim-Extend Multiple Elements16x16.png", "16");

            yield return new TaskAction(x => cTrimmExtendElement.Execute(x),
                Localization.GetString("cTrimmExtendElement"), "1",
                new CustomTooltip(Localization.GetString("cTrimmExtendElement"), Localization.GetString("cTrimmExtendElementTooltip")),
                $"{imagesFolder}5.Trim-Extend Multiple Elements to Face16x16.png", "16");

            // Delete and both restore commands appear or disappear as one group.
            if (!GLOBAL_STATE.IsFloorConcrete())
            {
                yield return new TaskAction(x => cDeleteElements.Execute(x),
                    Localization.GetString("cDeleteElements"), "1",
                    new CustomTooltip(Localization.GetString("cDeleteElements"), Localization.GetString("cDeleteElementsTooltip")),
                    $"{imagesFolder}6.Delete Studs16x16.png", "16");

                yield return new TaskAction(x => cRestoreMovedStuds.Execute(x),
                    Localization.GetString("cRestoreMovedStuds"), "2",
                    new CustomTooltip(Localization.GetString("cRestoreMovedStuds"), Localization.GetString("cRestoreMovedStudsTooltip")),
                    $"{imagesFolder}7.Restore Moved Studs16x16.png", "16");

                yield return new TaskAction(x => cRestoreDeletedElements.Execute(x),
                    Localization.GetString("cRestoreDeletedElements"), "2",
                    new CustomTooltip(Localization.GetString("cRestoreDeletedElements"), Localization.GetString("cRestoreDeletedElementsTooltip")),
                    $"{imagesFolder}8.Restore Deleted Studs16x16.png", "16");
            }

            // When both concrete checks are false the menu has 13 entries: 2 + 1 + 2 + 3 + 1 + 1 +
            // 3. When both are true, only the 6 unconditional entries remain.
            yield return new TaskAction(x => cCutBeams.Execute(x),
                Localization.GetString("cCutBeams"), "3",
                new CustomTooltip(Localization.GetString("cCutBeams"), Localization.GetString("cCutBeamsTooltip")),
                $"{imagesFolder}9.Cut Beams with Solid16x16.png", "16");

            if (!GLOBAL_STATE.IsFloorConcrete())
            {
                yield return new TaskAction(x => cCutBeamsWithVoid.Execute(x),
                    Localization.GetString("cCutBeamsWithVoid"), "3",
                    new CustomTooltip(Localization.GetString("cCutBeamsWithVoid"), Localization.GetString("cCutBeamsWithVoidTooltip")),
                    $"{imagesFolder}10.Cut Beams with Void16x16.png", "16");
            }

            yield return new TaskAction(x => cCutBeamEnds.Execute(x),
                Localization.GetString("cCutBeamEnds"), "3",
                new CustomTooltip(Localization.GetString("cCutBeamEnds"), Localization.GetString("cCutBeamEndsTooltip")),
                $"{imagesFolder}11.Cut Beam Ends16x16.png", "16");

            yield return new TaskAction(x => cCutWithBeamEnds.Execute(x),
                Localization.GetString("cCutWithBeamEnds"), "3",
                new CustomTooltip(Localization.GetString("cCutWithBeamEnds"), Localization.GetString("cCutWithBeamEndsTooltip")),
                $"{imagesFolder}12.Cut with Beams Ends16x16.png", "16");

            yield return new TaskAction(x => cUnCutBeams.Execute(x),
                Localization.GetString("cUnCutBeams"), "3",
                new CustomTooltip(Localization.GetString("cUnCutBeams"), Localization.GetString("cUnCutBeamsTooltip")),
                $"{imagesFolder}13.Uncut Beams16x16.png", "16");

        }

        #endregion
    }
}
