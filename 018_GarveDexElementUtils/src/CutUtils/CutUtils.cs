namespace GarveDex.ElementUtils.CutUtils
{
    public static class CutUtils
    {
        /// <summary>
        /// Whether a cut between solids splits the faces of the cutting solid.
        /// </summary>
        public const bool CUT_SPLIT_FACES = true;
    }
}
