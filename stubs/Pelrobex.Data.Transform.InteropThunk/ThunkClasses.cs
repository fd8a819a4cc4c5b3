// Stand-in for the thunk's COM classes. The real thunk started the .NET Framework runtime and created 081's
// DotNetMetaDataClient / InteropDotNetClient there; these create the same client classes in this process, from the
// Pelrobex.Data.Transform.InteropDotNetClient assembly of the assembly load folder, and call them by member name.
using System;
using System.IO;
using System.Reflection;
using Pelrobex.Data.Transform.Interop;

namespace Pelrobex.Data.Transform.InteropThunk
{
    public class MetaDataThunkClass : MetaDataThunk
    {
        private object _client;

        public void LoadConnector(ref string connectorPath, ref string addinPath, ref string assemblyLoadPath)
        {
            _client = _client ?? DotNetClient.Create("DotNetMetaDataClient", assemblyLoadPath);
            DotNetClient.Call(_client, "LoadConnector", connectorPath, addinPath, assemblyLoadPath);
        }

        public byte[] ConnectorBitmap(ref bool isReader, ref string connectorPath)
            => (byte[])DotNetClient.Call(_client, "ConnectorBitmap", isReader, connectorPath);

        public string[] CustomRecordAttributes(ref bool isReader, ref string connectorPath)
            => (string[])DotNetClient.Call(_client, "CustomRecordAttributes", isReader, connectorPath);

        public string[] CustomFieldAttributes(ref bool isReader, ref string connectorPath)
            => (string[])DotNetClient.Call(_client, "CustomFieldAttributes", isReader, connectorPath);

        public void SetConnectorSettings(ref bool isReader, ref string connectorPath, ref SystemInterop systemInterop)
            => DotNetClient.Call(_client, "SetConnectorSettings", isReader, connectorPath, new SysInteropClass(systemInterop));

        public string MetaDataDocumentXml(ref bool isReader, ref string connectorPath)
            => (string)DotNetClient.Call(_client, "MetaDataDocumentXml", isReader, connectorPath);

        public string GetImportType(ref bool isReader, ref string connectorPath)
            => (string)DotNetClient.Call(_client, "GetImportType", isReader, connectorPath);

        public string SetImportType(ref bool isReader, ref string connectorPath, ref string importType)
            => (string)DotNetClient.Call(_client, "SetImportType", isReader, connectorPath, importType);

        public string PrettifiedConnectorName(ref bool isReader, ref string connectorPath, ref string language)
            => (string)DotNetClient.Call(_client, "PrettifiedConnectorName", isReader, connectorPath, language);
    }

    public class InteropThunkClass
    {
        public void Process(ref string connectorPath, ref string addinPath, ref string assemblyLoadPath,
            ref TransactionIteratorInterop iterator, ref AuditControllerInterop auditController,
            ref SystemInterop systemInterop, ref PropertyBag propertyBag)
        {
            object client = DotNetClient.Create("InteropDotNetClient", assemblyLoadPath);
            DotNetClient.Call(client, "Initialise", connectorPath, addinPath, assemblyLoadPath,
                new SysInteropClass(systemInterop), new PropertyBagInteropClass(propertyBag));
            DotNetClient.Call(client, "Process", new TransactionIteratorClass(iterator), new TransformAuditThunkerClass(auditController));
        }
    }

    internal static class DotNetClient
    {
        private const string CLIENT_ASSEMBLY = "Pelrobex.Data.Transform.InteropDotNetClient";

        public static object Create(string className, string assemblyLoadPath)
        {
            string path = Path.Combine(assemblyLoadPath, CLIENT_ASSEMBLY + ".dll");
            Assembly assembly = File.Exists(path) ? Assembly.LoadFrom(path) : Assembly.Load(CLIENT_ASSEMBLY);
            return Activator.CreateInstance(assembly.GetType(CLIENT_ASSEMBLY + "." + className, true));
        }

        public static object Call(object client, string method, params object[] args)
        {
            try
            {
                return client.GetType().GetMethod(method).Invoke(client, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // The client's own exception is what the COM server passed back.
                throw e.InnerException;
            }
        }
    }
}
