using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Utilities
{
    public static class FailureHandlingUtilities
    {
        /// <summary>
        /// The transaction's failures go to the preprocessor and are cleared when it rolls back.
        /// </summary>
        public static void SetFailureHandling(ref Transaction transaction, IFailuresPreprocessor failuresPreprocessor)
        {
            transaction.SetFailureHandlingOptions(transaction.GetFailureHandlingOptions().SetFailuresPreprocessor(failuresPreprocessor).SetClearAfterRollback(true));
        }
    }
}
