/*
 * COM dual interface for connector metadata. LoadConnector must come first for an assembly path;
 * every other member takes that same string as assembly to find the loaded connector, with
 * isReader passed alongside it.
 */
using System.Runtime.InteropServices;
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    [ComVisible(true)]
    [Guid("1798559C-8B6C-4C68-885D-01FD39A468BB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMetaDataDotNetClient
    {
        void      LoadConnector(string assemblyPath, string addinPath, string assemblyLoadPath);
        byte[]    ConnectorBitmap(bool isReader, string assembly);
        void      SetConnectorSettings(bool isReader, string assembly, SysInterop systemInterop);
        string[]  CustomRecordAttributes(bool isReader, string assembly);
        string[]  CustomFieldAttributes(bool isReader, string assembly);
        string    GetImportType(bool isReader, string assembly);
        /// <summary>
        /// Sets the import type, then returns the metadata document XML; reader connectors also
        /// gain a company field on each record level.
        /// </summary>
        string    SetImportType(bool isReader, string assembly, string importId);
        string    MetaDataDocumentXml(bool isReader, string assembly);
        string[]  PermittedImportIds(bool isReader, string assembly);
        string    PrettifiedConnectorName(bool isReader, string assembly, string language);
    }
}
