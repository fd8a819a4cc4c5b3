/*
 * Loads an embedded XML metadata dictionary at construction and exposes its imports, records and
 * fields. Setting SystemId checks the company through a logon object. UpdateRecords and
 * FieldDescription open a new logon and API wrapper, read field descriptions from Sage view
 * objects, and close the connection in a finally block. When a description cannot be read, a
 * title-cased form of the field id is used instead. _fieldUpdateFlag remembers which import and
 * record pairs are done, so repeat calls for the same import skip them.
 */
namespace Pelrobex.Connectors.Sage50
{
    #region Assembly References

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Pelrobex.Utils.DTO;
    using SageDataObject210;

    #endregion Assembly References

    [ComVisible(false)]
    public class Sage50MetaDataExtender : IMetaDataExtender, IDisposable
    {
        #region Constants

        private const string META_DATA_DICTIONARY = "Sage50Meta2013.xml";
        private const string RECORD_ATTRIB_TYPE = "type";
        private const string RECORD_ATTRIB_OBJECT_ID = "object";

        #endregion Constants

        #region Private Variables

        private string _systemId;
        private Sage50Logon _logon;
        private Sage50APIWrapper _wrapper;
        private readonly MetaDataDocument _metaDataDocument;
        private Dictionary<string, object> _recordTypes = new Dictionary<string, object>();
        /// <summary>
        /// Keyed by import id and record id joined with a hyphen, e.g. "3-7". The value is true
        /// once that record's field descriptions have been filled in by this instance.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        #endregion Private Variables

        #region Constructors

        public Sage50MetaDataExtender()
        {
            // The dictionary is read once, from a resource embedded in this assembly.
            _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));
        }

        #endregion Constructors

        #region Interface Methods

        public MetaDataDocument MetaDataDocument
        {
            get
            {
                return _metaDataDocument;
            }
        }

        public Type ImportEnumType
        {
            get
            {
                return typeof(Sage50ImportType);
            }
        }

        public string SystemId
        {
            get
            {
                return _systemId;
            }
            set
            {
                // Reuses an existing logon if one is present. CheckCompany runs before the id is
                // stored, so if it throws, _systemId keeps its previous value.
                if (_logon == null)
                {
                    _logon = new Sage50Logon();
                }
                _logon.CheckCompany(new SystemConnectorDTO(value));
                _systemId = value;
            }
        }

        public int SystemTypeId
        {
            get
            {
                return (int)eSystemTypeEnum.SAGE50;
            }
        }

        public string PrettifiedImportName
        {
            get
            {
                return ResourceEnumConverter.ConvertToString(eSystemTypeEnum.SAGE50);
            }
        }

        public List<SystemImport> GetPermittedImports()
        {
            foreach (SystemImport import in _metaDataDocument)
            {
                // Import ids are expected to be numeric strings that map onto Sage50ImportType. A
                // non-numeric id makes Convert.ToInt32 throw.
                Sage50ImportType sage50ImportType = (Sage50ImportType)Convert.ToInt32(import.Id);
                import.Name = ResourceEnumConverter.ConvertToString(sage50ImportType);
            }

            // Names are written onto the document's own SystemImport objects, and the returned
            // list is a new list holding those same objects.
            return new List<SystemImport>(_metaDataDocument);
        }

        public void UpdateRecords(string importId)
        {
            var openedConnection = false;
            try
            {
                foreach (RecordAttributes record in _metaDataDocument[importId])
                {
                    var recordId = record.Id;
                    var key = importId + "-" + recordId;
                    // Records already described are skipped. The connection is opened lazily, on
                    // the first undescribed record, so an import whose records are all cached
                    // never logs on.
                    if (!_fieldUpdateFlag.ContainsKey(key) || !_fieldUpdateFlag[key])
                    {
                        if (!openedConnection)
                        {
                            OpenConnection();
                            openedConnection = true;
                        }
                        foreach (FieldAttributes field in record.Fields)
                        {
                            var fieldId = field.Id;
                            // The "type" attribute names the view object to create. The optional
                            // "object" attribute names a property on that view to read instead,
                            // and empty means the view itself is used.
                            var viewId = record.Attributes[RECORD_ATTRIB_TYPE];
                            var objectName = record.Attributes.ContainsKey(RECORD_ATTRIB_OBJECT_ID)
                                                 ? record.Attributes[RECORD_ATTRIB_OBJECT_ID]
                                                 : string.Empty;
                            try
                            {
                                // A failure for one field leaves its Description unchanged and
                                // moves on to the next field.
                                field.Description = FieldDescriptionPrivate(viewId, objectName, fieldId);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Set even if some fields failed, so those fields are not retried on later
                        // calls.
                        _fieldUpdateFlag[key] = true;
                    }
                }
            }
            finally
            {
                // A logon opened by this call is closed even when the loop throws.
                if (openedConnection)
                {
                    CloseConnection();
                }
            }
        }

        public string FieldDescription(string viewId, string objectName, string fieldId)
        {
            try
            {
                // Opens and closes a full logon for a single description, whereas UpdateRecords
                // shares one connection across a whole import.
                OpenConnection();
                return FieldDescriptionPrivate(viewId, objectName, fieldId);
            }
            finally
            {
                CloseConnection();
            }
        }

        private string FieldDescriptionPrivate(string viewId, string objectName, string fieldId)
        {
            try
            {
                // Creates the view, gets the named field through the wrapper and reads its
                // Description. Any exception drops to the fallback below.
                return ((IField)_wrapper.GetField(GetView(viewId, objectName), fieldId)).Description;
            }
            catch (Exception)
            {
                // The fallback turns the id into words: underscores become spaces, the first
                // character and each character after an underscore are upper-cased, and the rest
                // are lower-cased. For example, ACCOUNT_REF gives "Account Ref", and an empty id
                // gives an empty string.
                var builder = new StringBuilder();
                var prevChar = '\0';
                foreach (var charItem in fieldId)
                {
                    if (charItem == '_')
                    {
                        builder.Append(' ');
                    }
                    else if (prevChar == '_' || builder.Length == 0)
                    {
                        builder.Append(char.ToUpper(charItem));
                    }
                    else
                    {
                        builder.Append(char.ToLower(charItem));
                    }
                    prevChar = charItem;
                }
                return builder.ToString();
            }
        }

        private object GetView(string viewId, string objectName)
        {
            try
            {
                // Uses the Application of the current logon, so OpenConnection must have run
                // first.
                var viewObject = ((IWorkSpace)_logon.Application).CreateObject(viewId);
                return !string.IsNullOrEmpty(objectName)
                           ? viewObject.GetType().InvokeMember(objectName, BindingFlags.GetProperty, null, viewObject, null)
                           : viewObject;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void OpenConnection()
        {
            // Builds a new logon and wrapper from the stored _systemId, so SystemId must be set
            // before any description is requested.
            _logon = new Sage50Logon();
            _logon.Logon(new SystemConnectorDTO(_systemId));
            _wrapper = new Sage50APIWrapper(_logon.Application);
        }

        private void CloseConnection()
        {
            // The wrapper is disposed before the logon whose Application it was built from. Both
            // fields are nulled, so a second close or Dispose finds nothing to release.
            if (_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
            if (_logon != null)
            {
                _logon.Close();
                _logon.Dispose();
                _logon = null;
            }
        }

        #endregion Interface Methods

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The logon and wrapper are released only when called through Dispose. The finalizer path
        /// passes false and touches neither.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_logon != null)
                {
                    _logon.Dispose();
                    _logon = null;
                }
                if (_wrapper != null)
                {
                    _wrapper.Dispose();
                    _wrapper = null;
                }
            }
        }

        ~Sage50MetaDataExtender()
        {
            Dispose(false);
        }

        #endregion Dispose
    }
}
