using System;

namespace GarveDex.Revit.FramingExtensions4D.Forms.VM
{
    /// <summary>
    /// The settings that the shop drawing configuration window is opened with: the dimensioning configuration window
    /// that its assembly views open (false/true/null: the dialog's result).
    /// </summary>
    public class AssemblyViewConfigVisibility
    {
        public Func<bool, object, bool?> ShowDimensionigWindow { get; set; }

        public static AssemblyViewConfigVisibility GetSmartAssembliesSettings()
        {
            return new AssemblyViewConfigVisibility();
        }
    }
}
