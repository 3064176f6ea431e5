/*
 * Shows a localized Yes/No question dialog, titled with the component's display name, and reports
 * whether Yes was chosen. While the dialog is open, a visible progress indicator is hidden, and it
 * is restored afterwards so it does not sit over the question. The overwrite helper shows the same
 * dialog with a file name placed into a localized message.
 */
using System;
using GarveDex.Wpf.Common.HelperFunctions;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GarveDex.Utilities.AppDomainUtils;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using Brite.Controls;
using GarveDex.ProgressBar;

namespace GarveDex.CommonControls.UI.MessageBoxEx
{
    using Progress = GarveDex.ProgressBar.Progress;

    public static class MessageBoxZaltezaUtils
    {
        public static bool ShowYesNoMessage(string message)
        {
            return ShowYesNoMessage(message, null);
        }

        public static bool ShowYesNoMessage(string message, Window parentWindow)
        {
            MessageBoxExInfo info = new MessageBoxExInfo();
            info.Text = message;
            info.Title = ConfigAppDomain.GetComponentDisplayName();
            info.Icon = Brite.Controls.MessageBoxExIcons.Question;
            info.Buttons = new List<MessageBoxExButton>
                    {
                        new MessageBoxExButton("YES","_" + Localization.GetString("globalCaptionYes")),
                        new MessageBoxExButton("NO", Localization.GetString("globalCaptionNo"))
                    };
            info.UseOptionCheck = false;
            info.Owner = parentWindow;
            // Records whether this call hid the indicator, so that only this call puts it back.
            bool revisionProgressWasShown = false;
            if (Progress.IsShown)
            {
                Progress.Hide(false);
                revisionProgressWasShown = true;
            }
                
            string output = MessageBoxExWPF.Show(info);
            // Both operands are plain bools, so the non-short-circuit & acts like &&: the
            // indicator is reshown only if this call hid it and nothing has reopened it since.
            if (!Progress.IsShown & revisionProgressWasShown)
                Progress.Show(false, false);
            // Only the "YES" button id gives true; any other string the dialog returns counts as
            // No.
            return output == "YES";
        }

        public static bool PickIfToAllowToOverwriteFile(string name)
        {
            // The file name fills the placeholder in the localized format string.
            return ShowYesNoMessage(string.Format(Localization.GetString("globalCaptionFileExistsOverwrite"), name));
        }
    }
}
