using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// An assembly (null for a host's free detail views) and the framed hosts with the frames whose elements it holds.
    /// </summary>
    public class AssemblyAndFramesInAssembly
    {
        public AssemblyAndFramesInAssembly(AssemblyInstance assembly, WallAndFrames frameHostAndFrames)
            : this(assembly, new List<WallAndFrames> { frameHostAndFrames })
        {
        }

        public AssemblyAndFramesInAssembly(AssemblyInstance assembly, List<WallAndFrames> frameHostAndFrames)
        {
            Assembly = assembly;
            FrameHostAndFrames = frameHostAndFrames;
        }

        public AssemblyInstance Assembly { get; }

        public List<WallAndFrames> FrameHostAndFrames { get; }
    }
}
