/*
 * Holds GA4 settings: a tracking flag that starts enabled and a user id that starts empty.
 */
using System.Windows;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    public class Ga4Config
    {
        public bool Ga4Enabled { get; set; } = true;
        public string Ga4UserId { get; set; } = "";
        public void Save()
        {
            MessageBox.Show("Not implemented");
        }
    }
}
