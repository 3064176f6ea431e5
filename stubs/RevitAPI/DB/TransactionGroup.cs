// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Groups transactions; a rollback undoes every transaction committed inside the group.</summary>
    public partial class TransactionGroup : IDisposable
    {
        private readonly ChangeScope _scope;

        public TransactionGroup(Document document) : this(document, "") { }

        public TransactionGroup(Document document, string name)
        {
            _scope = new ChangeScope(document, n => document.OpenGroups += n);
        }

        public TransactionStatus Start() => _scope.Start();

        public TransactionStatus Start(string name) => Start();

        public TransactionStatus Commit() => _scope.Commit();

        /// <summary>Merges the group's transactions into one; the changes stay.</summary>
        public TransactionStatus Assimilate() => _scope.Commit();

        public TransactionStatus RollBack() => _scope.RollBack();
        public TransactionStatus GetStatus() => _scope.Status;
        public bool HasStarted() => _scope.HasStarted();
        public void Dispose() => _scope.Dispose();
    }
}
