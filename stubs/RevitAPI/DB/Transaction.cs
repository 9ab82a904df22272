// Stand-in for the host's RevitAPI: transactions. A document is changed only inside a started
// transaction; Commit keeps the changes (the document is then modified), RollBack undoes them by
// restoring the family model kept at Start.
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }

    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();
        private string _snapshot;

        public Transaction(Document document) { _document = document; }
        public Transaction(Document document, string name) : this(document) { Name = name; }

        public string Name { get; private set; } = "";

        public TransactionStatus Start() => Start(Name);

        /// <summary>
        /// Revit refuses to start a transaction while another one is open in the same document, but
        /// this stub only counts the open transactions and lets several run at once.
        /// </summary>
        public TransactionStatus Start(string name)
        {
            if (_status == TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has already been started.");
            if (!_document.IsValidObject)
                throw new InvalidOperationException("The document has been closed.");
            Name = name;
            _snapshot = _document.TakeSnapshot();
            _document.OpenTransactions++;
            return _status = TransactionStatus.Started;
        }

        /// <summary>
        /// This stub's Commit always ends Committed and never calls the failures preprocessor set
        /// in the failure handling options, whereas Revit runs failure processing at commit and can
        /// return other statuses.
        /// </summary>
        public TransactionStatus Commit()
        {
            EnsureStarted();
            _document.OpenTransactions--;
            _document.IsModified = true;
            return _status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            _document.OpenTransactions--;
            _document.RestoreSnapshot(_snapshot);
            return _status = TransactionStatus.RolledBack;
        }

        public TransactionStatus GetStatus() => _status;
        public bool HasStarted() => _status == TransactionStatus.Started;
        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options;

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has not been started.");
        }
    }

    public class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private string _snapshot;

        public SubTransaction(Document document) { _document = document; }

        public TransactionStatus Start()
        {
            if (_document.OpenTransactions == 0)
                throw new InvalidOperationException("A sub-transaction can only be started inside a transaction.");
            _snapshot = _document.TakeSnapshot();
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The sub-transaction has not been started.");
            return _status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The sub-transaction has not been started.");
            _document.RestoreSnapshot(_snapshot);
            return _status = TransactionStatus.RolledBack;
        }

        public TransactionStatus GetStatus() => _status;

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }
        public bool ClearAfterRollback { get; private set; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { FailuresPreprocessor = preprocessor; return this; }
        public FailureHandlingOptions SetClearAfterRollback(bool clear) { ClearAfterRollback = clear; return this; }
    }
}
