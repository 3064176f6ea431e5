namespace GarveDex.CommonControls.UI.UserProficiencySettings
{
    /// <summary>
    /// The proficiency level a user chose, kept between sessions.
    /// </summary>
    public class UserProficiencySettingsModel
    {
        public UserProficiencySettingsModel()
        {
        }

        public UserProficiencySettingsModel(UserProficiencyLevel selectedLevel)
        {
            SelectedLevel = selectedLevel;
        }

        public UserProficiencyLevel SelectedLevel { get; set; }
    }
}
