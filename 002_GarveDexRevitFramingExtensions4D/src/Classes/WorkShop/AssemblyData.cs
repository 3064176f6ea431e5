using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// What the set-up of an assembly's views needs of the assembly: its transform. A makeshift
    /// assembly has no assembly instance, and then no transform.
    /// </summary>
    public class AssemblyData
    {
        public AssemblyData()
        {
        }

        public AssemblyData(AssemblyInstance assembly)
        {
            AssemblyTransform = assembly?.GetTransform();
        }

        public Transform AssemblyTransform { get; set; }

        /// <summary>
        /// A smart assembly whose transform is tilted (its Z axis is not the project's): its section
        /// views are always turned back to their normal state before they are rotated.
        /// </summary>
        public bool SpecialCaseSmartAssemblies()
        {
            return GLOBAL_SETTINGS.IsSmartAssemblies && AssemblyTransform != null && !AssemblyTransform.BasisZ.IsAlmostEqualTo(XYZ.BasisZ);
        }
    }
}
