/*
 * Declares a public class that holds no state, with an empty constructor.
 */
namespace GarveDex.SmartBrowser.Mui
{
    public class SmartBrowserMuiHack
    {
        public SmartBrowserMuiHack()
        {
        }
    }
}
