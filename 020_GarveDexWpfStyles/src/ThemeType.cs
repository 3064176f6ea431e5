/*
 * The themes on offer; Light is Theme.CurrentTheme's default.
 */
namespace GarveDex.Wpf.Styles
{
    public enum ThemeType
    {
        Light,
        Dark,
    }
}
