using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance
{
    /// <summary>
    /// An assembly made of the frames of several hosts.
    /// </summary>
    public class MultiHostAssemblyInstanceInfo
    {
        public AssemblyInstance Assembly { get; set; }

        /// <summary>
        /// The assembly with the framed hosts and the frames that its elements belong to.
        /// </summary>
        public static AssemblyAndFramesInAssembly GetFromAssembly(AssemblyInstance assembly, FrameAssemblyType assemblyType)
        {
            var hosts = new List<WallAndFrames>();
            foreach (var id in assembly.GetMemberIds())
            {
                var wallAndFrame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(assembly.Document.GetElement(id));
                if (wallAndFrame == null)
                {
                    continue;
                }

                var host = hosts.FirstOrDefault(x => x.FrameHost.UniqueId == wallAndFrame.FrameHost.UniqueId);
                if (host == null)
                {
                    hosts.Add(wallAndFrame);
                }
                else if (host.Frames.All(x => x.LayerInfo?.Number != wallAndFrame.Frames[0].LayerInfo?.Number))
                {
                    host.AddFrame(wallAndFrame.Frames[0]);
                }
            }

            return new AssemblyAndFramesInAssembly(assembly, hosts);
        }
    }
}
