/*
 * Picks which elements a view of one assembly layer hides. Create wraps the layer's assembly and
 * frames in a visibility object. Its GetElementsToHide gathers the beams of each frame whose main
 * layer type differs from the config's LayerType.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    /// <summary>
    /// What an assembly's view hides: a view of one layer hides the frame elements of the other layers.
    /// </summary>
    public static class AssemblyViewLayerElementVisibilityFactory
    {
        public static IAssemblyViewLayerElementVisibility Create(AssemblyAndFramesInAssembly layer)
        {
            return new OtherLayersHidden(layer);
        }

        private class OtherLayersHidden : IAssemblyViewLayerElementVisibility
        {
            private readonly AssemblyAndFramesInAssembly _layer;

            public OtherLayersHidden(AssemblyAndFramesInAssembly layer)
            {
                _layer = layer;
            }

            public List<Element> GetElementsToHide(AssemblyViewConfigItem config)
            {
                // A frame without layer info or a main layer is never hidden. Beams are read in
                // the frame host's own document, or in the first entry's host document when that
                // is missing.
                return _layer.FrameHostAndFrames.SelectMany(x => x.Frames)
                    .Where(x => x.LayerInfo?.MainLayer != null && x.LayerInfo.MainLayer.FramingLayerType != config.LayerType)
                    .SelectMany(x => x.GetAllFrameBeams(x.FramingHost?.Document ?? _layer.FrameHostAndFrames[0].FrameHost.Document))
                    .Cast<Element>().ToList();
            }
        }
    }
}
