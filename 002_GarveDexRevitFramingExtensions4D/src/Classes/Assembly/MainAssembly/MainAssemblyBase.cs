using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// The assemblies of one assembly type: the main one (whose views are the type's) and the others.
    /// </summary>
    public class MainAssemblyBase
    {
        public MainAssemblyBase(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfMainType)
        {
            MainAssemblie = mainAssemblie;
            AllAssembliesOfMainType = allAssembliesOfMainType;
        }

        public AssemblyInstance MainAssemblie { get; }

        /// <summary>
        /// The other assemblies of the main one's type.
        /// </summary>
        public List<AssemblyInstance> AllAssembliesOfMainType { get; }
    }
}
