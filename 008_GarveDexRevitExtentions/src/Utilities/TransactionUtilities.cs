using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Utilities
{
    /// <summary>
    /// Transactions that a caller hands on, open or not.
    /// </summary>
    public static partial class TransactionUtilities
    {
        /// <summary>Commits the transaction where it is open; one that is not started stays as it is.</summary>
        public static void Commit(Transaction transaction)
        {
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
            {
                transaction.Commit();
            }
        }
    }
}
