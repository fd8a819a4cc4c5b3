// Stand-in for the thunk's views of the engine's COM objects (100's SystemInterop, PropertyBag,
// TransactionIteratorInterop, TransactionInterop, AuditControllerInterop, LogEntryCollection): each hands every
// call on to the object it wraps.
using Pelrobex.Data.Transform.Interop;

namespace Pelrobex.Data.Transform.InteropThunk
{
    internal class SysInteropClass : SysInterop
    {
        private readonly SystemInterop _system;

        public SysInteropClass(SystemInterop system) { _system = system; }

        public string SystemId => _system.SystemId;
        public string UserName => _system.UserName;
        public string Password => _system.Password;
        public string CompanyId => _system.CompanyId;
    }

    internal class PropertyBagInteropClass : PropertyBagInterop
    {
        private readonly PropertyBag _bag;

        public PropertyBagInteropClass(PropertyBag bag) { _bag = bag; }

        public string TransformId => _bag.TransformId;
        public int ImportType => _bag.ImportType;
        public int UpdateOperation => _bag.UpdateOperation;
        public int ErrorAction => _bag.ErrorAction;
    }

    internal class TransactionIteratorClass : TransactionIterator
    {
        private readonly TransactionIteratorInterop _iterator;

        public TransactionIteratorClass(TransactionIteratorInterop iterator) { _iterator = iterator; }

        public bool EOF => _iterator.EOF;
        public Transaction Item => new TransactionClass(_iterator.Item);
        public bool Read() => _iterator.Read();
        public void MoveFirst() => _iterator.MoveFirst();
        public bool HasChild(ref string recordId) => _iterator.HasChild(recordId);
        public bool MoveChild(ref string recordId) => _iterator.MoveChild(recordId);
        public void MoveParent() => _iterator.MoveParent();
    }

    internal class TransactionClass : Transaction
    {
        public TransactionClass(TransactionInterop transaction) { Interop = transaction; }

        public TransactionInterop Interop { get; }

        public string TransactionId() => Interop.TransactionId;
        public string[] FieldNames() => Interop.FieldNames;
        public bool HasField(ref string fieldName) => Interop.HasField(fieldName);
        public bool IsFieldSet(ref string fieldName) => Interop.IsFieldSet(fieldName);
        public bool HasFieldAndSet(ref string fieldName) => Interop.HasFieldAndSet(fieldName);
        public object GetFieldValues(ref string fieldName) => Interop.GetFieldValues(fieldName);
        public object GetValueNullReturn(ref string fieldName) => Interop.GetValueNullReturn(fieldName);
        public void SetFieldValue(ref string fieldName, ref object value) => Interop.SetFieldValue(fieldName, value);
    }

    internal class TransformAuditThunkerClass : TransformAuditThunker
    {
        private readonly AuditControllerInterop _audit;

        public TransformAuditThunkerClass(AuditControllerInterop audit) { _audit = audit; }

        public LogCollectionThunk CreateCollection() => new LogCollectionThunkClass(_audit.CreateCollection());
        public void OnProcess(ref string transformId, ref Transaction transaction) => _audit.OnProcess(transformId, Unwrap(transaction));
        public void OnInsert(ref string transformId, ref Transaction transaction) => _audit.OnInsert(transformId, Unwrap(transaction));
        public void OnUpdate(ref string transformId, ref Transaction transaction) => _audit.OnUpdate(transformId, Unwrap(transaction));
        public void OnDelete(ref string transformId, ref Transaction transaction) => _audit.OnDelete(transformId, Unwrap(transaction));

        public void OnWarning(ref string transformId, ref LogCollectionThunk warnings, ref Transaction transaction)
            => _audit.OnWarning(transformId, ((LogCollectionThunkClass)warnings).Entries, Unwrap(transaction));

        public void OnError(ref string transformId, ref LogCollectionThunk errors, ref Transaction transaction)
            => _audit.OnError(transformId, ((LogCollectionThunkClass)errors).Entries, Unwrap(transaction));

        public void WriteTrace(ref string transformId, ref string message) => _audit.WriteTrace(transformId, message);

        private static TransactionInterop Unwrap(Transaction transaction) => ((TransactionClass)transaction).Interop;
    }

    internal class LogCollectionThunkClass : LogCollectionThunk
    {
        public LogCollectionThunkClass(LogEntryCollection entries) { Entries = entries; }

        public LogEntryCollection Entries { get; }

        public LogEntryInterop CreateNewLogEntry() => new LogEntryInteropClass(Entries.CreateNewLogEntry());
        public void Add(ref LogEntryInterop logEntry) => Entries.Add(((LogEntryInteropClass)logEntry).Entry);
    }

    internal class LogEntryInteropClass : LogEntryInterop
    {
        public LogEntryInteropClass(LogEntry entry) { Entry = entry; }

        public LogEntry Entry { get; }

        public string ErrorReason { get => Entry.ErrorReason; set => Entry.ErrorReason = value; }
        public string ResultCode { get => Entry.ResultCode; set => Entry.ResultCode = value; }
    }
}
