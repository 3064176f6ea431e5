using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.InsertElements;

namespace GarveDex.Tests;

/// <summary>
/// A test's own change of its model beyond loading it (Document.Add), or the program's work that a test runs without its
/// command: made inside a transaction, as Revit requires, that is the work's GlobalTransaction as a command's is
/// (committed and started again between its steps), committed when disposed.
/// </summary>
sealed class ModelChange : IDisposable
{
    private readonly Transaction _transaction;

    public ModelChange(Document document)
    {
        GlobalTransaction.Transaction = _transaction = new Transaction(document, "Test");
        GlobalTransaction.StartTransaction();
    }

    public void Dispose()
    {
        if (_transaction.GetStatus() == TransactionStatus.Started)
            _transaction.Commit();
    }

    /// <summary>What the change makes, made inside a transaction of its own.</summary>
    public static T Made<T>(Document document, Func<T> change)
    {
        using (new ModelChange(document))
            return change();
    }
}
