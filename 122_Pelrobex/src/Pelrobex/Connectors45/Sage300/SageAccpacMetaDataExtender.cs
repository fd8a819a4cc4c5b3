/*
 * Supplies metadata for the Sage 300 connector. It loads an embedded XML metadata document chosen
 * by the installed AccpacVersion, lists the imports it defines, and marks those whose application
 * is not active. It fills in record descriptions and field names from views only when an import
 * type is selected. ConnectorSettings must be set first: PermittedImports throws without it, and
 * the connection code depends on it. Each operation opens its own session and closes it in a
 * finally block, and _fieldUpdateFlag keeps finished records from being queried again.
 */
namespace Pelrobex.Connectors45.Sage300 {
    using Pelrobex.Connectors;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Pelrobex.Utils.DTO;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class SageAccpacMetaDataExtender : ICustomMetaExtender, IDisposable {
        private const string NODE_ICON = "PushData.bmp";
        internal const string ACCPAC_IMPORT_NON_VIEW_FLD_ATTR = "noview";
        internal const string ACCPAC_IMPORT_OPT_VIEW_ATTR = "isoptional";
        internal const string ACCPAC_IMPORT_OPT_VIEW_OPT_ID_ATTR = "optid";
        internal const string ACCPAC_IMPORT_OPT_VIEW_OPT_VIEW_ATTR = "optview";
        internal const string ACCPAC_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID = "optfldviewid";
        internal const string ACCPAC_IMPORT_VIEW_DESC = "desc";
        private const string META_DATA_DICTIONARY_54 = "SageAccpacMeta55.xml";
        private const string META_DATA_DICTIONARY_56 = "SageAccpacMeta56.xml";
        private const string META_DATA_DICTIONARY_61 = "SageAccpacMeta61v2.xml";

        private AccpacInterface _accpacInterface;
        private MetaDataDocument _metaDataDocument;
        private SystemConnectorDTO _system;
        private string _importType;
        /// <summary>
        /// Keyed "importId-recordId"; true once that record's description and field names have been
        /// loaded. It is cleared when a different system is set.
        /// </summary>
        private Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        public SageAccpacMetaDataExtender() {
            // The document is picked from the version prefix without any connector settings, so no
            // session is needed here.
            this._metaDataDocument = this.GetMetaDocument();
        }

        public Bitmap ConnectorBitmap {
            get {
                // A new Bitmap is built from the embedded resource on every read.
                return new Bitmap ( ResourceHelper.GetEmbeddedResource ( NODE_ICON , this.GetType ().Assembly ));
            }
        }

        public List<string> CustomRecordAttributes {
            get {
                return new List<string> ();
            }
        }

        public List<string> CustomFieldAttributes {
            get {
                return new List<string> ();
            }
        }

        public SystemConnectorDTO ConnectorSettings {
            get {
                return this._system;
            }

            set {
                // The cached flags and document are rebuilt only for the first system or a change
                // of SystemId. Setting the same system again keeps them.
                if ( this._system == null || this._system.SystemId != value.SystemId ) {
                    if ( this._accpacInterface != null ) {
                        this._accpacInterface.Dispose ();
                        this._accpacInterface = null;
                    }
                    this._fieldUpdateFlag = new Dictionary<string, bool> ();
                    this._metaDataDocument = this.GetMetaDocument ();
                }
                this._accpacInterface = new AccpacInterface ();
                // CheckCompany runs before the assignment, so if it throws, _system keeps its
                // previous value.
                this._accpacInterface.CheckCompany ( value );
                this._system = value;
            }
        }

        public string ImportType {
            get {
                return this._importType;
            }

            set {
                // Records are loaded before the value is stored, so a failed load leaves the old
                // import type in place.
                this.UpdateRecords ( value );
                this._importType = value;
            }
        }

        public List<SystemImport> PermittedImports {
            get {
                if ( this._system == null ) {
                    throw new InvalidOperationException ( "SystemConnector has not been set." );
                }
                try {
                    // This replaces _accpacInterface with a fresh instance that holds an open
                    // session for this system.
                    this.OpenConnection ();
                    List<string> activeApps = this._accpacInterface.ActiveApplications ();
                    foreach ( SystemImport import in ( IEnumerable<SystemImport> ) this._metaDataDocument) {
                        // The import Id must parse as an integer; a non-numeric Id makes
                        // Convert.ToInt32 throw.
                        Sage300ImportType importType = ( Sage300ImportType ) Convert.ToInt32 ( import.Id );
                        import.Name = ResourceEnumConverter.ConvertToString ( ( Enum ) importType ) + (!this.IsImportActive ( activeApps, importType) ? " " + Sage300Rsrc.NOT_ACTIVATED_MSG : string.Empty);
                    }
                    // Only the list is new; it holds the same SystemImport objects as the
                    // document, so the renamed Name values persist there.
                    return new List<SystemImport> (( IEnumerable<SystemImport> ) this._metaDataDocument);
                }
                finally {
                    // Runs even on failure and leaves _accpacInterface null afterwards.
                    this.CloseConnection ();
                }
            }
        }

        public MetaDataDocument MetaDataDocument {
            get {
                return this._metaDataDocument;
            }
        }

        private MetaDataDocument GetMetaDocument() {
            string name = string.Empty;
            // For example, a version starting "60" uses the 56 document, and "61" or any unlisted
            // prefix falls to the 61v2 document. A version shorter than two characters makes
            // Substring throw.
            switch ( AccpacInterface.AccpacVersion.Substring ( 0 , 2 )) {
                case "54":
                case "55":
                name = "SageAccpacMeta55.xml";
                break;

                case "56":
                case "60":
                name = "SageAccpacMeta56.xml";
                break;

                default:
                name = "SageAccpacMeta61v2.xml";
                break;
            }
            return new MetaDataDocument ( ResourceHelper.GetEmbeddedResource ( name , this.GetType ().Assembly ));
        }

        private bool IsImportActive(List<string> activeApps, Sage300ImportType importType) {
            // The second and third characters of the enum member name are compared with the active
            // application codes. A name shorter than three characters throws.
            return activeApps.Contains ( importType.ToString ().Substring ( 1 , 2 ));
        }

        public void UpdateRecords(string importId) {
            bool opened = false;
            try {
                // The document indexer yields the records defined for this import.
                foreach ( RecordAttributes record in ( IEnumerable<RecordAttributes> ) this._metaDataDocument[importId]) {
                    string flagKey = importId + "-" + record.Id;
                    if (!this._fieldUpdateFlag.ContainsKey ( flagKey ) || !this._fieldUpdateFlag [ flagKey ]) {
                        // The session opens lazily, at most once, and only when at least one
                        // record still needs loading.
                        if (!opened) {
                            this.OpenConnection ();
                            opened = true;
                        }
                        string viewId = record.Id;
                        string recordId = record.Id;
                        // A "desc" attribute supplies the description directly, and the view is
                        // not asked for its name.
                        if ( record.Attributes.ContainsKey ( "desc" )) {
                            record.Description = record.Attributes [ "desc" ];
                        }
                        else {
                            string prefix = string.Empty;
                            if ( record.Attributes.ContainsKey ( "pfx" )) {
                                string viewPrefix = record.Attributes [ "pfx" ];
                                if ( !string.IsNullOrEmpty ( viewPrefix )) {
                                    // Only the prefix's length is removed. For example, Id
                                    // "XXAR0031" with pfx "XX" opens view "AR0031", while
                                    // "XXAR0031" stays the handle passed to the later calls.
                                    viewId = viewId.Substring ( viewPrefix.Length );
                                    if ( record.Attributes.ContainsKey ( "pfxdesc" )) {
                                        // "pfxdesc" is prepended to the view name only when a
                                        // non-empty "pfx" is present.
                                        prefix = record.Attributes [ "pfxdesc" ];
                                    }
                                }
                            }
                            this._accpacInterface.OpenView ( viewId , recordId);
                            record.Description = prefix + this._accpacInterface.ViewName ( recordId);
                        }
                        this._accpacInterface.BulkSetFieldNames ( recordId , record );
                        this._accpacInterface.CloseView ( recordId);
                        // The flag is set only after the field names and view close succeed, so a
                        // record that threw is retried on the next call.
                        this._fieldUpdateFlag [ flagKey ] = true;
                    }
                }
            }
            finally {
                if ( opened ) {
                    this.CloseConnection ();
                }
            }
        }

        private void OpenConnection() {
            // Any existing interface is disposed first, so only one is held at a time.
            this.CloseConnection ();
            this._accpacInterface = new AccpacInterface ();
            this._accpacInterface.OpenSession ( this._system );
        }

        private void CloseConnection() {
            if ( this._accpacInterface != null ) {
                this._accpacInterface.Dispose ();
                this._accpacInterface = null;
            }
        }

        public void Dispose() {
            this.Dispose (true);
            GC.SuppressFinalize ( this );
        }

        protected virtual void Dispose(bool disposing) {
            // On the finalizer path (disposing false), the managed interface is left alone.
            if ( disposing && this._accpacInterface != null ) {
                this._accpacInterface.Dispose ();
                this._accpacInterface = null;
            }
        }

        public string PrettifiedConnectorName(string language) {
            // The language argument is not used; the resource lookup decides the text.
            return Sage300Rsrc.CONNECTOR_NAME;
        }

        ~SageAccpacMetaDataExtender() {
            this.Dispose ( false );
        }
    }
}
