/*
 * Describes what a connector offers for metadata: its bitmap, custom attribute names, connection
 * settings, the current import type with its metadata document, the permitted imports and a
 * localised display name. DotNetMetaDataClient reads and sets these for COM callers.
 */
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    public interface IDotNetCustomMetaExtender
    {
        byte[]                  ConnectorBitmap        { get; }
        List<string>            CustomRecordAttributes { get; }
        List<string>            CustomFieldAttributes  { get; }
        SystemConnectorDTO      ConnectorSettings      { get; set; }
        string                  ImportType             { get; set; }
        MetaDataDocument        MetaDataDocument       { get; }
        List<SystemImport>      PermittedImports       { get; }

        string PrettifiedConnectorName(string language);
    }
}
