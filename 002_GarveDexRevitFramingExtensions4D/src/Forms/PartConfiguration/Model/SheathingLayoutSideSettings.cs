/*
 * Groups the two sheathing layouts of one wall side, the first and second layer, both created at
 * construction so a new instance has no null layer.
 */
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingLayoutSideSettings
    {
        private SheathingLayout _firstLayer = new SheathingLayout();
        private SheathingLayout _secondLayer = new SheathingLayout();

        public SheathingLayout FirstLayer { get => _firstLayer; set => _firstLayer = value; }

        public SheathingLayout SecondLayer { get => _secondLayer; set => _secondLayer = value; }
    }
}
