/*
 * Shows a modal deprecation notice at most once every four hours, tracked by an hour-precision
 * timestamp in an XML file. ShowWindowIfDayPassed resolves the settings folder and sets the
 * _filePath field that ShouldShowWindowOnNewDay and SaveShownToday both read, so it must run
 * first. When due, it fills a NotificationWindowVm with localized texts and two button commands,
 * shows the window modally and records the time only after the dialog closes. Any exception along
 * the way is swallowed, so the notice never interrupts the caller.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.WebUtils;
using GarveDex.Wpf.Extensions.Base;
using System.IO;


namespace GarveDex.CommonControls.Notification;

public  class NotificationWindowManager
{
    private const string FileName = "LastShownDate.xml";
    private const string LastShownDateFormat = "yyyy-MM-dd-HH";
    public const string NotificationWebUrl = "https://docs.vendor.example/documentation/migration-guide";
    private string? _filePath;

 
   /// <summary>
   /// Inserts a space before every uppercase character except the first, e.g. "GarveDexTools"
   /// becomes "Garve Dex Tools" and "ABc" becomes "A Bc"; null or empty input comes back unchanged.
   /// </summary>
   public static string SpacesBeforeUpperCases(string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(input[0]);
        for (int i = 1; i < input.Length; i++)
        {
            char currentChar = input[i];
            if (char.IsUpper(currentChar))
            {
                sb.Append(' ');
            }

            sb.Append(currentChar);
        }

        return sb.ToString();
    }

    public void ShowWindowIfDayPassed(string customUserSettingsPath = null)
    {
        try
        {
            // Folder precedence: the explicit argument, then the configured folder, then the
            // user's roaming application data folder.
            var appDataPath = customUserSettingsPath ?? ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.SpecialFolderForUserSpecificFiles", null)  ??Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var directoryPath = appDataPath;
            _filePath = Path.Combine(directoryPath, FileName);

            if (ShouldShowWindowOnNewDay())
            {
                var window = new NotificationWindow();
                var vm = new NotificationWindowVm();
                var componentDisplayName = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsH40.ComponentDisplayName", "");
                componentDisplayName = SpacesBeforeUpperCases(componentDisplayName);
                // The first button closes the dialog, letting ShowDialog return so the time gets
                // saved; the second only opens the migration guide and leaves the window open.
                vm.CommandButton1 = new RelayCommandWithRS((param) =>
                {
                   
                    window.Close();
                });
                vm.CommandButton2 = new RelayCommandWithRS((param) =>
                {
                   
                        HttpLinkLauncher.OpenLink(NotificationWebUrl);
                });
                vm.Title2ndBordered = Localization.GetString("DeprecatedTool");
                vm.Content =  string.Format(Localization.GetString("NotificationDiscontinuedDocumentationTools"), componentDisplayName);
                vm.ContentButton1 = Localization.GetString("RemindMeTomorow");
                vm.ContentButton2 = Localization.GetString("OpenMigrationGuide");
                vm.MainTitle = DiscontinuedTitleLong(componentDisplayName);
                vm.RedWarningVisibility = Visibility.Visible;
                window.DataContext = vm;
                window.ShowDialog();
                SaveShownToday();
            }
        }
        catch
        {
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DiscontinuedTitleLong(string toolName) => string.Format(Localization.GetString("DiscontinuedTitleLong"), toolName);
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string OpenMigrationGuide() => Localization.GetString("OpenMigrationGuide");

    /// <summary>
    /// A missing, unreadable or unparsable file counts as due. Only the hour is stored, so a notice
    /// at 13:59 is saved as hour 13 and is due again from 17:00, about three hours later.
    /// </summary>
    private bool ShouldShowWindowOnNewDay()
    {
        if (!File.Exists(_filePath))
        {
            return true;
        }

        try
        {
            var doc = XDocument.Load(_filePath);
            var lastDateString = doc.Root?.Element("LastShownDate")?.Value;
            if (DateTime.TryParseExact(lastDateString, LastShownDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var lastDate))
            {
                var elapsedTime = DateTime.Now - lastDate;
                return elapsedTime.TotalHours >= 4;
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Creates the folder if needed and overwrites the file with a Data root holding the current
    /// local time in LastShownDateFormat.
    /// </summary>
    private void SaveShownToday()
    {
        var directory = Path.GetDirectoryName(_filePath);
        if (!Directory.Exists(directory))
        {
           _ = Directory.CreateDirectory(directory);
        }

        var doc = new XDocument(new XElement("Data", new XElement("LastShownDate", DateTime.Now.ToString(LastShownDateFormat, CultureInfo.InvariantCulture))));
        doc.Save(_filePath);
    }
}
