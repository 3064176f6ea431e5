/*
 * Supplies the part assembly floating menu: a localized title and three task actions that call the
 * create, update and select-by-layer assembly commands. A static flag, true until an instance is
 * constructed and true again after Dispose, records whether a menu is open.
 */
using System;
using System.Collections.Generic;
using GarveDex.Revit.FloorPlus.Commands.Assembly;
using GarveDex.Revit.FramingDimensioning.Common.Executors;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Controls.CustomControls.ToolTips;
using Ac.Mui;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// The floating menu of the part assembly commands.
    /// </summary>
    internal class PartAssemblyViewModel : IMovableMenuViewMainVM, IDisposable
    {
        public string Title { get; set; }

        /// <summary>
        /// Starts true, so Disposed reads true before any menu has been made. Being static, it is
        /// shared by every instance, so it reflects whichever constructor or Dispose call ran last.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        public void Dispose() => _disposed = true;

        public PartAssemblyViewModel()
        {
            Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Localization.GetString("cShowPartAssemblyFloatingMenu")}";
            _disposed = false;
        }

        /// <summary>
        /// Builds a new array on each call. Each action passes the UIApplication it receives to its
        /// command's Execute. Each tooltip uses the localized name as its title and takes its body
        /// from Core.GetTooltip under the same key.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions() => new TaskAction[]
        {
            new TaskAction(x => cCreatePartAssembly.Execute(x),
                Localization.GetString("cCreatePartAssembly"), "0",
                new CustomTooltip(Localization.GetString("cCreatePartAssembly"), Core.GetTooltip("cCreatePartAssembly")), "", ""),

            new TaskAction(x => cUpdatePartAssembly.Execute(x),
                Localization.GetString("cUpdatePartAssembly"), "0",
                new CustomTooltip(Localization.GetString("cUpdatePartAssembly"), Core.GetTooltip("cUpdatePartAssembly")), "", ""),

            new TaskAction(x => cSelectAssembliesByLayer.Execute(x),
                Localization.GetString("cSelectAssembliesByLayer"), "1",
                new CustomTooltip(Localization.GetString("cSelectAssembliesByLayer"), Core.GetTooltip("cSelectAssembliesByLayer")), "", "")
        };
    }
}
