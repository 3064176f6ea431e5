/*
 * Plain containers that group Revit parts with the layer they come from. LayerAndParts adds flags
 * describing the layer and how its parts are handled, and LayerWithLayerLinkInfoAndParts pairs a
 * LayerAndLayersLinkInfo with its parts.
 */
using GarveDex.CompoundStructureExtensions.Classes;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    public class LayerAndParts
    {
        public CompoundStructureLayerInfo Layer;
        public bool IsFromNonSheathingLayer; 
        public bool HidePart;
        public bool IsExternalSheathing; 
        public bool IsInternalSheathing;
        public List<Part> Parts = new List<Part>();
        public bool SplitParts = true;

        public LayerAndParts()
        {

        }
    }

    public class LayerWithLayerLinkInfoAndParts
    {
        public LayerAndLayersLinkInfo LayerWithLinkInfo;
        public List<Part> Parts = new List<Part>();

        public LayerWithLayerLinkInfoAndParts()
        {

        }
        
        
    }
}
