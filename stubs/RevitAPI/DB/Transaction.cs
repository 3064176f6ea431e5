// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Opens the document for changes; a rollback (or disposing it while open) undoes the changes made since Start.</summary>
    public partial class Transaction : IDisposable
    {
        private readonly ChangeScope _scope;
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public Transaction(Document document) : this(document, "") { }

        public Transaction(Document document, string name)
        {
            _scope = new ChangeScope(document, n => document.OpenTransactions += n, raisesChanges: true);
        }

        public TransactionStatus Start() => _scope.Start();

        public TransactionStatus Start(string name) => Start();

        public TransactionStatus Commit() => _scope.Commit();
        public TransactionStatus RollBack() => _scope.RollBack();
        public TransactionStatus GetStatus() => _scope.Status;
        public bool HasStarted() => _scope.HasStarted();
        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options;
        public void Dispose() => _scope.Dispose();
    }
}
