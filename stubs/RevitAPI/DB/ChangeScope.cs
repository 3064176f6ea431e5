// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Stand-in helper behind Transaction, TransactionGroup and SubTransaction: the status, and the mark in the
    /// document's undo log where the scope started, so that a rollback undoes the changes made since.
    /// </summary>
    internal sealed class ChangeScope
    {
        private readonly Document _document;
        private readonly Action<int> _count;
        private readonly bool _raisesChanges;
        private int _mark;

        /// <param name="count">Adds to the document's count of open scopes of this kind (none for a sub-transaction).</param>
        /// <param name="raisesChanges">Whether its commit runs the updaters and tells the application what changed (transactions).</param>
        internal ChangeScope(Document document, Action<int> count, bool raisesChanges = false)
        {
            _document = document;
            _count = count;
            _raisesChanges = raisesChanges;
        }

        internal TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;

        internal TransactionStatus Start()
        {
            if (Status == TransactionStatus.Started) throw new InvalidOperationException("It has already been started.");
            _mark = _document.LogMark;
            _count(1);
            return Status = TransactionStatus.Started;
        }

        internal TransactionStatus Commit()
        {
            if (_raisesChanges && Status == TransactionStatus.Started) _document.Committing(_mark);
            End();
            if (_raisesChanges) _document.Committed(_mark);
            _document.ForgetLog();
            return Status = TransactionStatus.Committed;
        }

        internal TransactionStatus RollBack()
        {
            End();
            _document.UndoTo(_mark);
            _document.ForgetLog();
            return Status = TransactionStatus.RolledBack;
        }

        private void End()
        {
            if (Status != TransactionStatus.Started) throw new InvalidOperationException("It has not been started.");
            _count(-1);
        }

        internal bool HasStarted() => Status != TransactionStatus.Uninitialized;

        internal void Dispose()
        {
            if (Status == TransactionStatus.Started) RollBack();
        }
    }
}
