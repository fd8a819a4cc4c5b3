using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System.Collections.Generic;
using System.Drawing;

namespace Pelrobex.Connectors
{
    public interface ICustomMetaExtender
    {
        /// <summary>
        /// The image associated with the connector
        /// </summary>
        Bitmap ConnectorBitmap { get; }
        /// <summary>
        /// List of all the custome record attributes that the connector proivdes. 
        /// </summary>
        List<string> CustomRecordAttributes { get; }
        /// <summary>
        /// List of all the custom field attributes that the connector provides.
        /// </summary>
        List<string> CustomFieldAttributes { get; }

        /// <summary>
        /// Provides the connector all the settings that are used to configure the system connector, such as its name, associated server, 
        /// </summary>
        SystemConnectorDTO ConnectorSettings { get; set; }
        /// <summary>
        /// Import type defines whether the import receives ("Import"), exports ("Export") or does a write-back ("WriteBack"). This will have been resolved already through
        /// correct storage of the MetaData string
        /// </summary>
        string ImportType { get; set; }
        /// <summary>
        /// The parsed metadata document the extender describes.
        /// </summary>
        MetaDataDocument MetaDataDocument { get; }
        /// <summary>
        /// The imports the connector allows. Each import's records follow the placement order that
        /// the SystemImport indexer keeps.
        /// </summary>
        List<SystemImport> PermittedImports { get; }

        /// <summary>
        /// A localised name that further describes the connector. Typically will be the connector name along with a localised connector sub-name.
        /// </summary>
        string PrettifiedConnectorName(string language);
    }
}
