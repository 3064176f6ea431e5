using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// The layer of a part whose opening is modified: with the kind and width of that opening.
    /// </summary>
    public class ModifyOpeningPartLayerMetadata : PartLayerMetadata
    {
        public ModifyOpeningPartLayerMetadata(PartJoinInfo partJoinInfo, SheathingOpeningType openingType, double openingWidth)
            : base(partJoinInfo)
        {
            OpeningType = openingType;
            OpeningWidth = openingWidth;
        }

        public SheathingOpeningType OpeningType { get; }

        public double OpeningWidth { get; }
    }
}
