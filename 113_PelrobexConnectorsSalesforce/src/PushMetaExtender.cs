/*
 * Supplies the Salesforce connector's design-time metadata: its icon, display name, the list of
 * importable objects, and the metadata of one chosen import. Setting ConnectorSettings for a new
 * system builds a ForceClient and a SyncedMetaRetriever and loads the document that lists all
 * imports. Setting ImportType afterwards replaces that document with the one for a single import.
 * ConnectorSettings must be set first, since ImportType uses the retriever it creates and
 * PermittedImports throws until it has succeeded.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System.Web;
using Pelrobex.Utils;
using Pelrobex.Log;
using Pelrobex.Connectors.Salesforce;

namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// Meta Data Definition Retriever. Implements ICustomMetaExtender
    /// </summary>
    public class PushMetaExtender : ICustomMetaExtender
    {
        private const string CONNECTOR_NAME = "Salesforce";
        private const string CONNECTOR_BITMAP = @"NodeIconPush.bmp";
        private SystemConnectorDTO _connectorSettings;
        private string _currentImportId;
        private MetaDataDocument _metaDocument;
        private SyncedMetaRetriever _metaRetriever;

        /// <summary>
        /// Connector Bitmap
        /// </summary>
        public Bitmap ConnectorBitmap
        {
            get
            {
                // Loads a new Bitmap from the resource embedded in this assembly on every read.
                Bitmap connectorbitmap = new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly));

                return connectorbitmap;
            }
        }

        /// <summary>
        /// Connector Settings
        /// </summary>
        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _connectorSettings;
            }
            set {
                // Reloads only when no system is set yet or the system id changes; setting the
                // same system again keeps the cached document.
                if (_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                {
                    // State is cleared before loading, so a failed load leaves no settings,
                    // document or selected import behind.
                    _connectorSettings = null;
                    _metaDocument = null;
                    _currentImportId = null;
                    try
                    {
                        ForceClient client = new ForceClient(value);
                        _metaRetriever = new SyncedMetaRetriever(client, true);
                        _metaDocument = _metaRetriever.GenerateMetaForImports();
                        // Assigned only after the metadata load has succeeded.
                        _connectorSettings = value;
                    }
                    catch (AggregateException aggex)
                    {
                        // Only the first inner exception is written to the Salesforce.txt trace
                        // before the exception is rethrown.
                        Trace(aggex.InnerExceptions[0].Message);
                        Trace(aggex.InnerExceptions[0].StackTrace);
                        // _connectorSettings is still null here, so setting the same system again
                        // retries the retrieval.
                        throw;
                    }
                }

            }
        }

        /// <summary>
        /// Custom Field Attributes (returns empty list)
        /// </summary>
        public List<string> CustomFieldAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Custom record attributes (returns empty list)
        /// </summary>
        public List<string> CustomRecordAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Import Type
        /// </summary>
        public string ImportType
        {
            set {
                // Regenerates only when the id changes; from then on MetaDataDocument and
                // PermittedImports reflect this single import rather than the full list.
                if (_currentImportId != value)
                {
                    _currentImportId = value;
                    _metaDocument = _metaRetriever.GenerateMetaForImport(_currentImportId);
                }
            }

            get
            {
                return _currentImportId;
            }
        }

        /// <summary>
        /// Generated Meta Data Document
        /// <seealso cref="MetaDataDocument"/>
        /// </summary>
        public MetaDataDocument MetaDataDocument
        {
            get
            {
                return _metaDocument;
            }
        }

        /// <summary>
        /// List of Imports
        /// <seealso cref="SystemImport"/>
        /// </summary>
        public List<SystemImport> PermittedImports
        {
            get
            {
                if (_connectorSettings == null)
                {
                    throw new System.InvalidOperationException("System Connector has not been set");
                }

                IEnumerator<SystemImport> iter = _metaDocument.GetEnumerator();
                iter.MoveNext();

                // Copies the document's imports into a new list, so adding to or removing from the
                // result leaves the document unchanged.
                List<SystemImport> result = new List<SystemImport>(_metaDocument);

                return result;
            }
        }

        /// <summary>
        /// Full Connector Name for Dropdown
        /// </summary>
        /// <param name="language">IsoLanguage</param>
        /// <returns>Connector full name</returns>
        public string PrettifiedConnectorName(string language)
        {
            // The language argument is ignored, and the same name is returned for every language.
            return CONNECTOR_NAME;
        }

        private void Trace(string message)
        {
            // Traces go to a file named after the connector.
            TraceUtility.WriteToTrace($"{CONNECTOR_NAME}.txt", message);
        }

    }
}
