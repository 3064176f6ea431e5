/*
 * Returns a WPF pack URI to an embedded load-families image when the new 2020 image check holds,
 * otherwise null.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class LoadFamiliesImageProvider
    {
        public string Provide()
        {
            if (GLOBAL_STATE.IsNew2020LibrarySystemImages())
            {
                return $@"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\Resources\Images\LoadFamilies\{GLOBAL_STATE.GetToolFrameHostString()}+\{GLOBAL_PARAMETERS.CONF_PREFIX}.png";
            }

            return null;
        }
    }
}
