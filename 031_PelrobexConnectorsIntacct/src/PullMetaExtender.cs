/*
 * Supplies reader metadata for an Intacct system. Setting ConnectorSettings builds the meta
 * document of that system's imports, and setting ImportType fills in the fields of one import on
 * demand. PermittedImports throws until the settings have been set.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Drawing;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils;
#endregion

namespace Pelrobex.Connectors.Intacct
{
    public class PullMetaExtender : ICustomMetaExtender, ICustomReader
    {
        private SystemConnectorDTO _connectorSettings;
        private string _currentImportId;
        private MetaDataDocument _metaDocument;
        /// <summary>
        /// Loaded once when the extender is constructed; the same bitmap is returned on every read.
        /// </summary>
        public Bitmap ConnectorBitmap { get; } =
            new Bitmap(ResourceHelper.GetEmbeddedResource("Intacct.bmp", typeof(PullMetaExtender).Assembly));
        public PullMetaExtender()
        {
            _metaDocument = new MetaDataDocument();
        }
        public SystemConnectorDTO ConnectorSettings
        {
            get {return _connectorSettings;}
            set
            {
                // The meta document is rebuilt only for the first settings or for a different
                // SystemId. The selected import is cleared so that its fields get loaded again.
                if(_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                {
                    _metaDocument = IntacctProcessMetaDocument.PopulateSystems(value);
                    _currentImportId = null;
                }
                // The settings are always kept, so changed credentials reach the later lookups.
                _connectorSettings = value;
            }
        }

        public List<string> CustomFieldAttributes
        {
            get { return new List<string> {};}
        }
        public List<string> CustomRecordAttributes
        {
            get { return new List<string> { };}
        }

        public List<SystemImport> PermittedImports
        {
            get 
            {
                if(_connectorSettings == null)
                {
                    throw new InvalidOperationException("System Connector has not been set");
                }
                // Returns a new list over the document's imports, so adding or removing items
                // leaves the document unchanged.
                return new List<SystemImport>(_metaDocument);
            }
        }
        public string ImportType
        {
            get { return _currentImportId; }
            set
            {
                // Setting the same id again skips the field lookup. The id is recorded only after
                // PopulateFields finishes, so a failing lookup keeps the previous id.
                if (_currentImportId == value)
                    return;

                var import = _metaDocument[value];
                IntacctProcessMetaDocument.PopulateFields(value, _connectorSettings, import);
                _currentImportId = value;
            }
        }
        public MetaDataDocument MetaDataDocument { get => _metaDocument; }

        #region ICustomReader Methods

        public string PrettifiedConnectorName(string language) => IntacctRsrc.CONNECTOR_NAME;
        public IList<ReaderOption> GetReaderOptions(string language)
        {
            return new List<ReaderOption>()
            {
                new ReaderOption ("filter", IntacctRsrc.READER_OPTION_FILTER_LABEL),
                new ReaderOption ("TimeSpan", IntacctRsrc.READER_OPTION_TIMESPAN_NAME),
                new ReaderOption ("TimeSpanOption", IntacctRsrc.READER_OPTION_TIMESPAN_OPTION_NAME)
            };
        }
        /// <summary>
        /// No checks are made here; any option values are accepted.
        /// </summary>
        public void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
        {
        }
        #endregion
    }
}
