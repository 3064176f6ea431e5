/*
 * Offers every UserProficiencyLevel as an item, in the enum's order (Auto, then Proficient), with
 * the settings' current level preselected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CommonControls.UI.UserProficiencySettings.Model;

namespace GarveDex.CommonControls.UI.UserProficiencySettings.ViewModel
{
    /// <summary>
    /// The proficiency levels to choose from, the user's own chosen first.
    /// </summary>
    public class UserProficiencySettingsViewModel
    {
        public UserProficiencySettingsViewModel(UserProficiencySettingsModel settings)
        {
            Items = Enum.GetValues(typeof(UserProficiencyLevel)).Cast<UserProficiencyLevel>().Select(l => new UserProficiencyItem(l)).ToList();
            // First throws InvalidOperationException if the settings hold a level that no enum
            // member matches, such as a value cast from an out-of-range integer.
            SelectedItem = Items.First(i => i.ProficiencyLevel == settings.SelectedLevel);
        }

        public List<UserProficiencyItem> Items { get; }

        public UserProficiencyItem SelectedItem { get; set; }
    }
}
