// Stand-in for the interfaces of the transform interop thunk's COM type library: what the engine (092) calls to
// reach a "*.ConnectorDotNet*" add-in, and what the add-in side (081, and the .NET 4.5 connectors) sees of the
// engine's transactions and audit controller. Members take their arguments by ref, as the thunk declared them;
// being COM imports, callers may leave the ref out.
using System.Runtime.InteropServices;
using Pelrobex.Data.Transform.Interop;

namespace Pelrobex.Data.Transform.InteropThunk
{
    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F01"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MetaDataThunk
    {
        void LoadConnector(ref string connectorPath, ref string addinPath, ref string assemblyLoadPath);
        byte[] ConnectorBitmap(ref bool isReader, ref string connectorPath);
        string[] CustomRecordAttributes(ref bool isReader, ref string connectorPath);
        string[] CustomFieldAttributes(ref bool isReader, ref string connectorPath);
        void SetConnectorSettings(ref bool isReader, ref string connectorPath, ref SystemInterop systemInterop);
        string MetaDataDocumentXml(ref bool isReader, ref string connectorPath);
        string GetImportType(ref bool isReader, ref string connectorPath);
        string SetImportType(ref bool isReader, ref string connectorPath, ref string importType);
        string PrettifiedConnectorName(ref bool isReader, ref string connectorPath, ref string language);
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F03"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface SysInterop
    {
        string SystemId { get; }
        string UserName { get; }
        string Password { get; }
        string CompanyId { get; }
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F04"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface PropertyBagInterop
    {
        string TransformId { get; }
        int ImportType { get; }
        int UpdateOperation { get; }
        int ErrorAction { get; }
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F05"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TransactionIterator
    {
        bool EOF { get; }
        Transaction Item { get; }
        bool Read();
        void MoveFirst();
        bool HasChild(ref string recordId);
        bool MoveChild(ref string recordId);
        void MoveParent();
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F06"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Transaction
    {
        string TransactionId();
        string[] FieldNames();
        bool HasField(ref string fieldName);
        bool IsFieldSet(ref string fieldName);
        bool HasFieldAndSet(ref string fieldName);
        object GetFieldValues(ref string fieldName);
        object GetValueNullReturn(ref string fieldName);
        void SetFieldValue(ref string fieldName, ref object value);
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F07"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TransformAuditThunker
    {
        LogCollectionThunk CreateCollection();
        void OnProcess(ref string transformId, ref Transaction transaction);
        void OnInsert(ref string transformId, ref Transaction transaction);
        void OnUpdate(ref string transformId, ref Transaction transaction);
        void OnDelete(ref string transformId, ref Transaction transaction);
        void OnWarning(ref string transformId, ref LogCollectionThunk warnings, ref Transaction transaction);
        void OnError(ref string transformId, ref LogCollectionThunk errors, ref Transaction transaction);
        void WriteTrace(ref string transformId, ref string message);
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F08"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface LogCollectionThunk
    {
        LogEntryInterop CreateNewLogEntry();
        void Add(ref LogEntryInterop logEntry);
    }

    [ComImport, Guid("3B0C5E61-6F1D-4C55-9A0E-5B7C2D6A1F09"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface LogEntryInterop
    {
        string ErrorReason { get; set; }
        string ResultCode { get; set; }
    }
}
