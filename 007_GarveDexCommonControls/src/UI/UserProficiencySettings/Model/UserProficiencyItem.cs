namespace GarveDex.CommonControls.UI.UserProficiencySettings.Model
{
    /// <summary>
    /// A proficiency level as the selector window lists it.
    /// </summary>
    public class UserProficiencyItem
    {
        public UserProficiencyItem(UserProficiencyLevel proficiencyLevel)
        {
            ProficiencyLevel = proficiencyLevel;
        }

        public UserProficiencyLevel ProficiencyLevel { get; }

        public string Name => ProficiencyLevel.ToString();
    }
}
