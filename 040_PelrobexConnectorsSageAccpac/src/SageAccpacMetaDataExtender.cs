/*
 * Supplies the ACCPAC connector's import metadata, loaded from an embedded XML dictionary, through
 * IMetaDataExtender. Setting SystemId checks the company login and, when the id changes, resets
 * the cached metadata and the per-record update flags. GetPermittedImports drops imports whose
 * application is not installed. UpdateRecords fills record and field descriptions from live views,
 * once per record. Both open their own AccpacInterface connection through OpenConnection and close
 * it in a finally block.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Reflection;
using Pelrobex.Utils.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Pelrobex.Connectors.SageAccpac
{
    public class SageAccpacMetaDataExtender : IMetaDataExtender, IDisposable
    {
        /// <summary>
        /// Attribute keys read from the metadata document; AccpacInterface also reads 'optview' and
        /// 'optid' through this class.
        /// </summary>
        internal const string ACCPAC_IMPORT_NON_VIEW_FLD_ATTR = "noview";
        internal const string ACCPAC_IMPORT_OPT_VIEW_ATTR = "isoptional";
        internal const string ACCPAC_IMPORT_OPT_VIEW_OPT_ID_ATTR = "optid";
        internal const string ACCPAC_IMPORT_OPT_VIEW_OPT_VIEW_ATTR = "optview";
        internal const string ACCPAC_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID = "optfldviewid";
        internal const string ACCPAC_IMPORT_VIEW_DESC = "desc";
        private const string META_DATA_DICTIONARY = "SageAccpacMeta61v2.xml";

        private string _systemId;
        private AccpacInterface _accpacInterface;
        private MetaDataDocument _metaDataDocument;
        /// <summary>
        /// Marks records already described, keyed as 'importId-recordId', so UpdateRecords queries
        /// each record only once until SystemId changes.
        /// </summary>
        private Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        public SageAccpacMetaDataExtender()
        {
            _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource (META_DATA_DICTIONARY, GetType().Assembly));
        }
        public MetaDataDocument MetaDataDocument
        {
            get
            {
                return _metaDataDocument;
            }
        }

        public Type ImportEnumType
        {
            get { return typeof(Pelrobex.Resources.AccpacImportType); }
        }

        public string SystemId
        {
            get
            {
                return _systemId;
            }
            // A new id disposes any open connection and reloads the metadata document and update
            // flags, because GetPermittedImports and UpdateRecords change the document in place.
            // Every assignment, changed or not, then checks the company login. If that check
            // throws, _systemId keeps its old value.
            set
            {
                if (_systemId != value)
                {
                    if (_accpacInterface != null)
                    {
                        _accpacInterface.Dispose();
                        _accpacInterface = null;
                    }
                    this._fieldUpdateFlag = new Dictionary<string, bool>();
                    this._metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));
                }


                _accpacInterface = new AccpacInterface();
                 _accpacInterface.CheckCompany(SystemConnectorLookup.Get(value));
                _systemId = value;
            }
        }

        public int SystemTypeId
        {
            get { return (int)eSystemTypeEnum.eSageAccpac; }
        }


         public string PrettifiedImportName
        {
            get { return ResourceEnumConverter.ConvertToString(eSystemTypeEnum.eSageAccpac); }
        }

        /// <summary>
        /// Removes from the metadata document each import whose application is not installed, then
        /// returns a copy of the imports that remain. The removal lasts until SystemId is set to a
        /// different value.
        /// </summary>
        public List<SystemImport> GetPermittedImports()
        {
            IList<SystemImport> invalidFeatures;
            List<string> activeApps;
            AccpacImportType importType;
            try
            {
                invalidFeatures = new List<SystemImport>();
                OpenConnection(this._systemId);
                activeApps = this._accpacInterface.ActiveApplications();
                foreach (SystemImport feature in _metaDataDocument)
                {
                    // The feature id is an AccpacImportType value, and characters 1 and 2 of the
                    // enum member's name are compared with the installed application ids. For
                    // example, a member named 'xABcd' is kept only when 'AB' is active. A name
                    // shorter than three characters makes Substring throw.
                    importType = (AccpacImportType)Convert.ToInt32(feature.Id);
                    feature.Name = ResourceEnumConverter.ConvertToString(importType);
                    if(!activeApps.Contains(importType.ToString().Substring(1,2)))
                    {
                        invalidFeatures.Add(feature);
                    }
                }
                // Removal happens in this separate loop so the document is not changed while the
                // first loop enumerates it.
                foreach (SystemImport feature in invalidFeatures)
                {
                    this._metaDataDocument.Remove(feature.Id);
                }
                return new List<SystemImport>(this._metaDataDocument);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Fills in descriptions for each record of one import that has not been updated yet. A
        /// connection opens only when the first such record is found and closes in finally, so a
        /// call where all records are already done never touches the database.
        /// </summary>
        public void UpdateRecords(string importId)
        {
            bool openedConnection = false;

            try
            {
                string recordKey;
                foreach (RecordAttributes record in this._metaDataDocument[importId])
                {
                    recordKey = importId + "-" + record.Id;
                    if (!this._fieldUpdateFlag.ContainsKey(recordKey) || !this._fieldUpdateFlag[recordKey])
                    {
                        if (!openedConnection)
                        {
                            OpenConnection(this.SystemId);
                            openedConnection = true;
                        }
                        if (record.Attributes.ContainsKey(ACCPAC_IMPORT_VIEW_DESC))
                        {
                            //Override desc if the view desc is incorrect
                            record.Description = record.Attributes[ACCPAC_IMPORT_VIEW_DESC];
                        }
                        else
                        {
                           // Otherwise the description comes from the live view. If the view
                           // lookup fails it throws, and the record stays unflagged.
                           record.Description =  this._accpacInterface.ViewName(record.Id);
                        }
                        this._accpacInterface.BulkSetFieldNames(record.Id, record);
                        // The flag is set only after both steps succeed, so a record that failed
                        // is tried again on the next call.
                        this._fieldUpdateFlag[recordKey] = true;
                    }
                }
            }
            finally
            {
                if (openedConnection)
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Replaces any current connection with a new session for systemId, which the caller must
        /// close.
        /// </summary>
        private void OpenConnection(string systemId)
        {
              CloseConnection();
              _accpacInterface = new AccpacInterface ();
              _accpacInterface.OpenSession (SystemConnectorLookup.Get(systemId));
        }

        private void CloseConnection()
        {
              if (_accpacInterface != null)
              {
                    _accpacInterface.Dispose();
                    _accpacInterface = null;
              }
        }

        #region IDisposable Members

        /// <summary>
        /// Explicit disposal releases the connection; the finalizer does nothing because its false
        /// branch is empty.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_accpacInterface != null)
                {
                    _accpacInterface.Dispose();
                    _accpacInterface = null;
                }
            }
        }

        ~SageAccpacMetaDataExtender()
        {
            Dispose(false);
        }

        #endregion
    }
}
