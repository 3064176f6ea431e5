// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Looks at the failures (warnings, errors) of a transaction before they are shown. The stand-in's model raises none.</summary>
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue }

    /// <summary>The failures of a transaction as a preprocessor sees them.</summary>
    public partial class FailuresAccessor
    {
        /// <summary>The stand-in's model raises no failures, so there is no warning to delete.</summary>
        public void DeleteAllWarnings() { }
    }
}
