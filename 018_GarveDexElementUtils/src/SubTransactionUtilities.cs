using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// Sub-transactions inside the document's open transaction: a group of changes that commits or rolls back alone.
    /// </summary>
    public static partial class SubTransactionUtilities
    {
        /// <summary>A started sub-transaction of the document, or null where it has no open transaction.</summary>
        public static SubTransaction Start(Document doc)
        {
            if (!doc.IsModifiable)
            {
                return null;
            }
            var subTransaction = new SubTransaction(doc);
            subTransaction.Start();
            return subTransaction;
        }

        public static void Commit(SubTransaction subTransaction)
        {
            subTransaction?.Commit();
        }
    }
}
