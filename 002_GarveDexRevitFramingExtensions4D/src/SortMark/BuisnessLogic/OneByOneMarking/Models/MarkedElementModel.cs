/*
 * Plain data holder grouping a Revit Element, a ParamInfo and a mark string, with no logic of its
 * own.
 */
using GarveDex.BimCore.Models.Parameters;

using Autodesk.Revit.DB;


namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Models
{
    public class MarkedElementModel
    {

        public Element E { get; set; }
        public ParamInfo PI { get; set; }
        public string Mark { get; set; }

    }
}
