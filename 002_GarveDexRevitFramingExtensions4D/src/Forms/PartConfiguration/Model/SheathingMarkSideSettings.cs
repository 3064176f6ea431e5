/*
 * Holds the mark settings for both sheathing layers of one wall side; both layers are built at
 * construction, so a fresh instance has no null layer.
 */
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingMarkSideSettings
    {
        private SheathingMarks _firstLayer = new SheathingMarks();
        private SheathingMarks _secondLayer = new SheathingMarks();

        public SheathingMarks FirstLayer { get => _firstLayer; set => _firstLayer = value; }

        public SheathingMarks SecondLayer { get => _secondLayer; set => _secondLayer = value; }
    }
}
