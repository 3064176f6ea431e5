namespace GarveDex.CommonControls.UI
{
    /// <summary>
    /// How much of a configuration window a user is shown: all of it (Proficient), or what the program chooses (Auto).
    /// </summary>
    public enum UserProficiencyLevel
    {
        Auto,
        Proficient
    }
}
