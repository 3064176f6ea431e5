// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A part of an open transaction; its rollback undoes only the changes made since its own start.</summary>
    public partial class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private readonly ChangeScope _scope;

        public SubTransaction(Document document)
        {
            _document = document;
            _scope = new ChangeScope(document, n => { });
        }

        public TransactionStatus Start()
        {
            if (!_document.IsModifiable) throw new InvalidOperationException("A sub-transaction needs an open transaction.");
            return _scope.Start();
        }

        public TransactionStatus Commit() => _scope.Commit();
        public TransactionStatus RollBack() => _scope.RollBack();
        public TransactionStatus GetStatus() => _scope.Status;
        public void Dispose() => _scope.Dispose();
    }
}
