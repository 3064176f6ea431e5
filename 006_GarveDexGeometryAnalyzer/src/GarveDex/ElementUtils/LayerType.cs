namespace GarveDex.ElementUtils
{
    /// <summary>
    /// A layer of a host object (wall, floor, roof), or the kind of its faces to take.
    /// </summary>
    public enum LayerType
    {
        Sheathing,
        SubLayerOrTileLayer,
        LayerStructureAndCoreTopSurface,
        LayerStructureAndCoreBottomSurface,
        SideFaces,
        BottomFaces
    }
}
