namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How a frame end meets what is beside it: L (outer/inner corner), T, V (a corner at another angle than 90),
    /// and the free ends (F...), which meet nothing that is framed with them.
    /// </summary>
    public enum WallJoinType
    {
        F,
        L,
        LI,
        T,
        V,
        VI,
        VFE,
        VFI,
        FTS,
        FE,
        FS,
        FLI,
        FLE,
        FTI,
        FWS,
        FWE
    }
}
