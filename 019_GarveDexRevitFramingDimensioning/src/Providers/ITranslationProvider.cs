/*
 * Looks up a string key and returns the translation as an object.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public interface ITranslationProvider
    {
        object Translate(string key);
    }
}
