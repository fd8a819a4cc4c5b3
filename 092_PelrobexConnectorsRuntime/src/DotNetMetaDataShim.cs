/*
 * Adapts a metadata thunk to the ICustomMetaExtender interface for one connector path. The
 * constructor loads the connector into the thunk once. Every later call passes fresh local copies
 * of the stored path and a reset flag by reference, so whatever the thunk writes back never
 * changes the stored fields. Assigning ConnectorSettings pushes credentials to the thunk and
 * rebuilds the cached metadata document from the XML it returns, and the ImportType setter can
 * also replace that document. MetaDataDocument and PermittedImports read only the cached document,
 * so one of those setters must have produced it first.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.Interop;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Runtime
{
    internal class DotNetMetaDataShim : Pelrobex.Connectors.ICustomMetaExtender
    {
        /// <summary>
        /// Path that identifies the connector to the thunk. It is copied into a local before each
        /// by-ref call.
        /// </summary>
        private readonly string _connectorPath;
        /// <summary>
        /// The factory gives every shim it creates the same thunk instance, so the path argument is
        /// what tells connectors apart inside it.
        /// </summary>
        private readonly MetaDataThunk _metaThunker;

        /// <summary>
        /// Null until ConnectorSettings is assigned or the ImportType setter receives non-empty
        /// XML.
        /// </summary>
        private MetaDataDocument _metaDataDocument;
        private SystemConnectorDTO _connectorSettings;

        public DotNetMetaDataShim(string connectorPath, string addinPath, string assemblyLoadPath, MetaDataThunk metaThunker)
        {
            _connectorPath = connectorPath;
            _metaThunker = metaThunker;

            // Local copy because the argument is passed by ref. addinPath and assemblyLoadPath are
            // parameters, so they are already copies.
            var sConnPath = _connectorPath;
            _metaThunker.LoadConnector(ref sConnPath, ref addinPath, ref assemblyLoadPath);
        }

        public Bitmap ConnectorBitmap
        {
            get
            {
                var hasValue = false;
                var sConnPath = _connectorPath;

                // The thunk returns encoded image bytes, which are decoded through a MemoryStream
                // and wrapped in a new Bitmap on every read.
                return new Bitmap(
                    Image.FromStream(new MemoryStream(_metaThunker.ConnectorBitmap(ref hasValue, ref sConnPath))));
            }
        }

        public List<string> CustomRecordAttributes
        {
            get
            {
                var hasValue = false;
                var sConnPath = _connectorPath;

                // A new List is built from the thunk's sequence on each read.
                return _metaThunker.CustomRecordAttributes(ref hasValue, ref sConnPath).ToList();
            }
        }

        public List<string> CustomFieldAttributes
        {
            get
            {
                var hasValue = false;
                var sConnPath = _connectorPath;


                return _metaThunker.CustomFieldAttributes(ref hasValue, ref sConnPath).ToList();
            }
        }

        public SystemConnectorDTO ConnectorSettings
        {
            get { return _connectorSettings; }
            set
            {
                // A matching SystemId, including both being null, skips the reconnect and the
                // document rebuild. Credentials that change while the SystemId stays the same are
                // therefore not pushed to the thunk.
                if (value?.SystemId == _connectorSettings?.SystemId)
                    return;

                // Maps the DTO credentials onto the interop structure, with tracing always
                // switched on.
                var systemInterop = new SystemInterop()
                                    {
                                        SystemId = value.SystemId,
                                        CompanyId = value.Company,
                                        UserName = value.UserId,
                                        Password = value.Password,
                                        Trace = true
                                    };

                
                bool bHasValue = false;
                string sConnPath = _connectorPath;

                _metaThunker.SetConnectorSettings(ref bHasValue, ref sConnPath, ref systemInterop);
                // Flag and path are reset because the previous by-ref call may have written to
                // them.
                bHasValue = false;
                sConnPath = _connectorPath;
                _metaDataDocument = CreateMetaDataFromString(_metaThunker.MetaDataDocumentXml(ref bHasValue, ref sConnPath));
                // Stored last, so if the thunk call or XML parsing throws, the old settings remain
                // and assigning the same value again retries the whole step.
                _connectorSettings = value;
            }
        }

        public string ImportType
        {
            get
            {
                bool bHasValue = false;
                string sConnPath = _connectorPath;

                return _metaThunker.GetImportType(ref bHasValue, ref sConnPath);
            }
            set
            {
                bool bHasValue = false;
                string sConnPath = _connectorPath;
                string importType = value;
                // The thunk may return new metadata XML. A null or empty result leaves the cached
                // document as it was.
                var xml = _metaThunker.SetImportType(ref bHasValue, ref sConnPath, ref importType);

                if (!string.IsNullOrEmpty(xml))
                {
                    _metaDataDocument = CreateMetaDataFromString(xml);
                }
            }
        }

        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }

        public List<SystemImport> PermittedImports
        {
            // Builds a new list from the cached document on every read.
            get { return _metaDataDocument.ToList(); }
        }

        public string PrettifiedConnectorName(string language)
        {
            var hasValue = false;
            string sConnPath = _connectorPath;
            string sLanguage = language;

            return _metaThunker.PrettifiedConnectorName(ref hasValue, ref sConnPath, ref sLanguage);
        }

        private MetaDataDocument CreateMetaDataFromString(string xmlContent)
        {
            var xmlDoc = new XmlDocument();
            // With no resolver, DTD and external entity references in the XML are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlContent);

            return new MetaDataDocument(xmlDoc);
        }
    }
}
