/*
 * Holds an element's length, height, thickness, real thickness and origin in a detail view,
 * returned through the section box calculator's out parameter.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    using Autodesk.Revit.DB;

    public class ElementInDetailViewGabarits
    {
        public double Length { get; set; }
        public double Height { get; set; }
        public double Thickness { get; set; }
        public double RealThickness { get; set; }
        public XYZ Origin { get; set; }
    }
}
