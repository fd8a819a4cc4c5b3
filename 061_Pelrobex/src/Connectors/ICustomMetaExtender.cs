/*
 * The contract through which a connector supplies presentation metadata, namely its image,
 * localised name, extra attribute names, metadata document and allowed imports, and through which
 * it receives its settings and import type.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using System.Collections.Generic;
using System.Drawing;

namespace Pelrobex.Connectors
{
  public interface ICustomMetaExtender
  {
    Bitmap ConnectorBitmap { get; }
    List<string> CustomRecordAttributes { get; }
    List<string> CustomFieldAttributes { get; }
    SystemConnectorDTO ConnectorSettings { get; set; }
    string ImportType { set; get; }
    string PrettifiedConnectorName(string language);
    MetaDataDocument MetaDataDocument { get; }
    List<SystemImport> PermittedImports { get; }
  }
}
