using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.InsertElements
{
    /// <summary>
    /// The one transaction that a command's work runs in: it is committed between steps (so that the next step
    /// sees the regenerated model) and started again.
    /// </summary>
    public static class GlobalTransaction
    {
        public static Transaction Transaction { get; set; }

        public static FailureHandlingOptions FailOpt { get; set; }

        public static void StartTransaction()
        {
            if (Transaction == null || Transaction.GetStatus() == TransactionStatus.Started)
                return;
            Transaction.Start();
            if (FailOpt != null)
                Transaction.SetFailureHandlingOptions(FailOpt);
        }

        public static void CommitOnlyTransaction()
        {
            if (Transaction != null && Transaction.GetStatus() == TransactionStatus.Started)
                Transaction.Commit();
        }

        public static void CommitAndStartTransaction()
        {
            CommitOnlyTransaction();
            StartTransaction();
        }

        public static void CommitTransactionWallPlus()
        {
            CommitAndStartTransaction();
        }
    }
}
