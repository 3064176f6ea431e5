/*
 * Supplies the floating menu of alignment commands: a menu host that knows the view model only
 * through IMovableMenuViewMainVM reads Title and asks CreateTaskActions for the entries. Each
 * entry wraps one command's Execute, with a localized label and a tooltip whose body comes from
 * Core.GetTooltip under the same key. A class-wide static flag is cleared by the constructor and
 * set again by Dispose, so Disposed reports whether the most recent instance has been disposed.
 */
using System;
using System.Collections.Generic;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus
{
    internal class AlignElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        #region Properties

        public string Title { get; set; }

        /// <summary>
        /// Starts true so Disposed reads true before any instance exists. Because the field is
        /// static, it is shared by every instance: disposing any one of them sets it true even
        /// while another instance is still in use.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        #endregion

        #region Constructor

        public void Dispose() => _disposed = true;

        public AlignElementsViewModel()
        {
            // Prefixes the menu caption with the component display name and joins them with ". ",
            // so the title reads "<component>. <localized menu name>".
            Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Localization.GetString("cShowAlignElementsFloatingMenu")}";
            _disposed = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Explicit interface implementation, so it can only be called through
        /// IMovableMenuViewMainVM. Each call builds a new array of seven entries. The lambdas defer
        /// each Execute until the user picks the entry. The two trailing empty strings leave the
        /// image path and size blank, so these entries carry no icon.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions() => new TaskAction[]
        {
            new TaskAction(x => cAllignStudsBySelectedStud.Execute(x),
                Localization.GetString("cAllignStudsBySelectedStud"), "0",
                new CustomTooltip(Localization.GetString("cAllignStudsBySelectedStud"), Core.GetTooltip("cAllignStudsBySelectedStud")), "", ""),

            new TaskAction(x => cAllignStudsByExternalStud.Execute(x),
                Localization.GetString("cAllignStudsByExternalStud"), "0",
                new CustomTooltip(Localization.GetString("cAllignStudsByExternalStud"), Core.GetTooltip("cAllignStudsByExternalStud")), "", ""),

            new TaskAction(x => cAllignStudsByTwoExternal.Execute(x),
                Localization.GetString("cAllignStudsByTwoExternal"), "0",
                new CustomTooltip(Localization.GetString("cAllignStudsByTwoExternal"), Core.GetTooltip("cAllignStudsByTwoExternal")), "", ""),

            new TaskAction(x => cAllignStudsByExternalFaceAndStudFace.Execute(x),
                Localization.GetString("cAllignStudsByExternalFaceAndStudFace"), "1",
                new CustomTooltip(Localization.GetString("cAllignStudsByExternalFaceAndStudFace"), Core.GetTooltip("cAllignStudsByExternalFaceAndStudFace")), "", ""),

            new TaskAction(x => cAllignStudsByTwoFaces.Execute(x),
                Localization.GetString("cAllignStudsByTwoFaces"), "1",
                new CustomTooltip(Localization.GetString("cAllignStudsByTwoFaces"), Core.GetTooltip("cAllignStudsByTwoFaces")), "", ""),

            new TaskAction(x => cAllignNogging.Execute(x),
                Localization.GetString("cAllignNogging"), "2",
                new CustomTooltip(Localization.GetString("cAllignNogging"), Core.GetTooltip("cAllignNogging")), "", ""),

            new TaskAction(x => cReverseOpeningFrameEndIntersectionResolveType.Execute(x),
                Localization.GetString("cReverseOpeningFrameEndIntersectionResolveType"), "3",
                new CustomTooltip(Localization.GetString("cReverseOpeningFrameEndIntersectionResolveType"), Core.GetTooltip("cReverseOpeningFrameEndIntersectionResolveType")), "", "")
        };

        #endregion
    }
}
