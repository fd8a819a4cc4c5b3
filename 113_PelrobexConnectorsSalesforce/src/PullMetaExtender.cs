using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Pelrobex.Connectors.Salesforce.Model;

namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// Supplies the designer with the connector's name, icon, reader options and the imports it can
    /// offer.
    /// </summary>
    public class PullMetaExtender : ICustomMetaExtender, ICustomReader
    {
        //global static fields as they need to be visible outside of the class instance for the api
        //These should match the names in the connector definition database;
        private const string CONNECTOR_BITMAP = "NodeIconPull.bmp";
        public const string CONNECTOR_NAME = "Salesforce";

        private SystemConnectorDTO _connectorSettings;
        private string _currentImportId;
        private MetaDataDocument _metaDocument;
        private SyncedMetaRetriever _metaRetriever;

        //Constructor
        public PullMetaExtender()
        {
            _metaDocument = new MetaDataDocument();
        }

        //Returns the connector bitmap resource as a smaller 16x16 bitmap. this is used in the designer to colour nodes and tabs
        public Bitmap ConnectorBitmap
        {
            get
            {
                // A new Bitmap is created on every read of this property.
                return new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly));
            }
        }

        //Used to return the settings and accept the setting from the Designer form
        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _connectorSettings;
            }
            set
            {
                // Metadata is regenerated only when the connected system changes; setting the same
                // system again reuses the cached document.
                if (_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                {
                    _connectorSettings = null;
                    _metaDocument = new MetaDataDocument();
                    ForceClient client = new ForceClient(value);
                    _metaRetriever = new SyncedMetaRetriever(client, false);
                    _metaDocument = _metaRetriever.GenerateMetaForImports();
                    _connectorSettings = value;
                    _currentImportId = null;
                }
            }
        }

        public List<string> CustomFieldAttributes
        {
            get
            {
                var list = new List<string>();

                return list;
            }
        }

        public List<string> CustomRecordAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        //Transposes the the chosen object from the meta data documetn over to
        //a systtem import in the  transform definition
        public string ImportType
        {
            get
            {
                return _currentImportId;
            }
            set
            {
                // Choosing the same object again skips regenerating its metadata.
                if (string.Equals(_currentImportId, value)) return;

                _currentImportId = value;
                // Needs ConnectorSettings to have been set first, since that creates the
                // retriever.
                _metaDocument = _metaRetriever.GenerateMetaForImport(_currentImportId);
            }
        }

        //Gets the meta data document this extender is responsible for 
        public MetaDataDocument MetaDataDocument
        {
            get
            {
                Trace.Write(_metaDocument.GenerateXmlDocument().OuterXml);
                return _metaDocument;
            }
        }

        //Gets the permitted imports from the meta data document
        public List<SystemImport> PermittedImports
        {
            get
            {
                // Imports can only be listed once a system is connected.
                if (_connectorSettings == null)
                {
                    throw new InvalidOperationException("System Connector has not been set");
                }
                return new List<SystemImport>(_metaDocument);
            }
        }

        public string PrettifiedConnectorName(string language)
        {
            return CONNECTOR_NAME;
        }

        public IList<ReaderOption> GetReaderOptions(string language)
        {
            IList<ReaderOption> list = new List<ReaderOption>();

            list.Add(new ReaderOption(SFContants.READER_OPTION_WHERE, SalesforceRsrc.READER_OPTION_WHERE_LABEL));
            return list;
        }

        public void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
        {
        }
    }
}
