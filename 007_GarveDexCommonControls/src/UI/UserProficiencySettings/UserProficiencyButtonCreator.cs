using System.Windows;
using System.Windows.Controls;

namespace GarveDex.CommonControls.UI.UserProficiencySettings
{
    /// <summary>
    /// The button of a configuration window that shows the user's proficiency level and lets the user change it.
    /// </summary>
    public static class UserProficiencyButtonCreator
    {
        public static Button CreateUserProficiencyButton(UserProficiencySettingsModel settings, Window window)
        {
            return new Button
            {
                Content = GetButtonContentGrid(settings),
                ToolTip = Ac.Mui.Localization.GetString("userProficiency", "User proficiency"),
                Margin = new Thickness(2)
            };
        }

        public static Grid GetButtonContentGrid(UserProficiencySettingsModel settings)
        {
            var grid = new Grid();
            grid.Children.Add(new TextBlock { Text = settings.SelectedLevel.ToString(), Margin = new Thickness(4, 0, 4, 0) });
            return grid;
        }
    }
}
