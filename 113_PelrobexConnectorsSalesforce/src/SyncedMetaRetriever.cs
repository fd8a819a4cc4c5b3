using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Log;

namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// Class only for retrieving metadata from Salesforce.
    /// </summary>
    public class SyncedMetaRetriever
    {
        bool _isWrite;
        RestMetaDataRetriever _retriever;
        MetaDataDocument _meta;

        /// <summary>
        /// Each instance caches the imports it has fetched in _meta, so repeated calls add to the
        /// same document.
        /// </summary>
        public SyncedMetaRetriever(ForceClient client, bool isWrite)
        {
            _isWrite = isWrite;
            _retriever = new RestMetaDataRetriever(client);
            _meta = new MetaDataDocument();        // Wraps multiple SystemImportModels together.
        }

        /// <summary>Connects to Salesforce to retrieve entire Metadata object listing.</summary>
        /// <returns>A MetaDataDocument object which contains the Processes' populated meta-data.</returns>
        public MetaDataDocument GenerateMetaForImports()
        {
            List<SystemImport> importList = _retriever.GenerateMetaForImports(_isWrite);
            // Imports whose Id is already cached are skipped, so a second listing keeps the
            // earlier entries and does not duplicate them.
            foreach(SystemImport import in importList)
            {
                if(!_meta.Any(i => i.Id == import.Id))
                {
                    _meta.AddImport(import);
                }
            }

            return _meta;
        }

        /// <summary>Connects to Salesforce to retrieve meta-data of an individual SObject.</summary>
        /// <param name="importId">The Salesforce type to retrieve meta-data for.</param>
        /// <returns>A MetaDataDocument object which contains the populated meta-data of the object requested.</returns>
        public MetaDataDocument GenerateMetaForImport(string importId)
        {
            var containsId = _meta.Contains(importId);
            // dateFilter is read from the lastmetaquery option but never passed on. The retriever
            // always gets an empty string.
            string dateFilter = string.Empty;

            if (containsId)
            {
                SystemImport import = _meta[importId];
                if (import.Options.Keys.Contains("lastmetaquery"))
                {
                    dateFilter = import.Options["lastmetaquery"];
                }
            }

            SystemImport result = _retriever.GenerateMetaForImport(importId, _isWrite, string.Empty);
            // A null result keeps the cached entry unchanged. Otherwise the old entry is replaced
            // by the new one.
            if (result == null) return _meta;
            if (containsId) _meta.Remove(importId);
            _meta.AddImport(result);
            return _meta;
        }
    }
}
