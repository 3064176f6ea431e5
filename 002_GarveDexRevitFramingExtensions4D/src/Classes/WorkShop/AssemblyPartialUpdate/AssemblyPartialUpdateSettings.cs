using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// What a partial update of assemblies renews, handed on to their views' dimensioning and tagging; none (null)
    /// renews everything.
    /// </summary>
    public class AssemblyPartialUpdateSettings
    {
        public List<DisplayNameKey> Renewed { get; set; } = new List<DisplayNameKey>();
    }
}
