using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    /// <summary>
    /// An assembly takes its host's mark as name: a mark with a character that names can't hold is invalid.
    /// </summary>
    public class AssemblyNameDoesNotContainsInvalidCharactersValidator
    {
        private const string InvalidCharacters = "\\:{}[]|;<>?`~";

        public ValidationResult Validate(string assemblyName)
        {
            return assemblyName.IndexOfAny(InvalidCharacters.ToCharArray()) < 0 ? ValidationResult.Valid : ValidationResult.Invalid;
        }
    }
}
