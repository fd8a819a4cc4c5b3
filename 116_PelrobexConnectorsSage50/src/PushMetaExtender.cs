using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Drawing;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    /**
     * <summary>Implementation of <see cref="ICustomMetaExtender"/> providing all the method necessary
     * for the Push Metadata Extender service for Sage 50.</summary>
     * */
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PushMetaExtender : ICustomMetaExtender, IDisposable
    {
        /// <summary>
        /// Embedded resource read once in the constructor; every import and field description below
        /// comes from this one shared document.
        /// </summary>
        private const string META_DATA_DICTIONARY = "Sage50Meta2013.xml";

        private const string RECORD_ATTRIB_TYPE = "type";
        private const string RECORD_ATTRIB_OBJECT_ID = "object";
        private const string CONNECTOR_BITMAP = "PushIcon.bmp";

        private Dictionary<string, Object> _recordTypes = new Dictionary<string, Object>();

        private SystemConnectorDTO _system = null;
        private string _currentImport;
        private Sage50Logon _logon;
        private Sage50APIWrapper _wrapper;
        /// <summary>
        /// Keyed "importId-recordId", e.g. "2-Customer"; true once that record's field descriptions
        /// have been filled, so later selections of the same import skip Sage.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        private readonly MetaDataDocument _metaDataDocument;

        #region ICustomMetaExtender Members

        /**
		 * <summary>Instantiate an instance of the Sage 50 PushMetaExtender.</summary>
		 * */
        public PushMetaExtender()
        {
            // Readonly, so PermittedImports and ImportType always modify this same document
            // instance rather than a fresh copy.
            _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));
        }

        /// <summary>Get the prettified connector description.</summary>
        /// <param name="language">Get the connector name in the specified language.</param>
        public string PrettifiedConnectorName(string language)
        {
            return Sage50Rsrc.CONNECTOR_NAME;
        }

        /// <summary>Return the document detailing the meta data description of Sage 50.</summary>
        public MetaDataDocument MetaDataDocument
        {
            get
            {
                return _metaDataDocument;
            }
        }


        /// <summary>Return the icon to be used for the Sage 50 connector.</summary>
        public Bitmap ConnectorBitmap
        {
            get
            {
                // Each read builds a new Bitmap from the resource, so the caller owns it and must
                // dispose it.
                return new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly));
            }
        }

        /// <summary>Returns the list attribute names used to define the extended record attributes.</summary>
        public List<String> CustomRecordAttributes
        {
            get
            {
                // An empty list means no extra record attributes; a new list is returned on every
                // read.
                return new List<String>();
            }
        }


        /// <summary>Returns the list of field attributes that are defined additional to those
        /// defined by the system connector.</summary>
        public List<String> CustomFieldAttributes
        {
            get
            {
                return new List<String>();
            }
        }

        /// <summary>Return the object containing the information needed to connect to Sage 50.</summary>
        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _system;
            }
            set
            {
                // Only a first assignment or a different SystemId runs the company check; an
                // existing logon object is reused.
                if ((_system == null) || (_system.SystemId != value.SystemId))
                {
                    // make sure we create a new logon object
                    if (_logon == null)
                    {
                        _logon = new Sage50Logon();
                    }

                    // Runs before _system is replaced, so if the check throws, the previous
                    // settings stay in place.
                    _logon.CheckCompany(value);
                    _system = value;
                }
            }
        }

        /// <summary>Return the list of imports defined within the XML document.</summary>
        public List<SystemImport> PermittedImports
        {
            get
            {
                // perform lookup across all imports
                foreach (SystemImport importDesc in _metaDataDocument)
                {
                    // Every import Id must be an integer naming a Sage50ImportType value, or
                    // Convert throws. Names are overwritten on the shared document on every read.
                    Sage50ImportType type = (Sage50ImportType)Convert.ToInt32(importDesc.Id);
                    importDesc.Name = ResourceEnumConverter.ConvertToString(type);
                }

                // The list is new, but the SystemImport objects in it are the document's own.
                return new List<SystemImport>(_metaDataDocument);
            }
        }

        /// <summary>Return the settings for a specific import.</summary>
        public string ImportType
        {
            get
            {
                return _currentImport;
            }
            set
            {
                bool mustCloseConnection = false;
                try
                {
                    // enumerate each record within the import type; checking the field definitions to see whether
                    // they need to be updated
                    foreach (RecordAttributes recordAttributes in _metaDataDocument[value])
                    {
                        // work out if the description needs updating
                        string recordId = recordAttributes.Id;
                        string fieldKey = value + "-" + recordId;

                        // not already updated; do so
                        if ((!_fieldUpdateFlag.ContainsKey(fieldKey)) ||
                            ((_fieldUpdateFlag.ContainsKey(fieldKey)) && (!_fieldUpdateFlag[fieldKey])))
                        {
                            // start the updating process - attach to Sage
                            if (!mustCloseConnection)
                            {
                                OpenConnection();
                                mustCloseConnection = true;
                            }

                            // establish the meta attributes for the record
                            foreach (FieldAttributes f in recordAttributes.Fields)
                            {
                                string fieldName = f.Id;
                                // The "type" attribute is required. Its absence throws outside the
                                // per-field try and aborts the whole setter, leaving
                                // _currentImport unchanged.
                                string viewId = recordAttributes.Attributes[RECORD_ATTRIB_TYPE];
                                string objectName = recordAttributes.Attributes.ContainsKey(RECORD_ATTRIB_OBJECT_ID) ?
                                    recordAttributes.Attributes[RECORD_ATTRIB_OBJECT_ID] : String.Empty;
                                // A failure on one field leaves that field's description as it was
                                // and moves on to the next.
                                try
                                {
                                    // get the field description and set it
                                    f.Description = FieldDescriptionPrivate(viewId, objectName, fieldName);
                                }
                                catch (Exception) { }// intentionally do nothing
                            }

                            // Set even when some fields failed, so those fields are not retried
                            // for this import.
                            _fieldUpdateFlag[fieldKey] = true;
                        }
                    }

                    // Assigned only after every record is processed; an exception keeps the
                    // previous import.
                    _currentImport = value;
                }

                // close the database connection if we're supposed to
                finally
                {
                    // Runs on success and on failure, but only if this call opened the connection.
                    if (mustCloseConnection)
                    {
                        CloseConnection();
                    }
                }
            }
        }

        // return the field name
        private string FieldDescription(string viewId, string objectName, string fieldId)
        {
            try
            {
                OpenConnection();
                return FieldDescriptionPrivate(viewId, objectName, fieldId);
            }
            finally
            {
                CloseConnection();
            }
        }

        // return the field name
        private string FieldDescriptionPrivate(string viewId, string objectName, string fieldId)
        {
            // If Sage cannot supply the description, it is built from the id: "ACCOUNT_REF"
            // becomes "Account Ref".
            try
            {
                return ((IField)_wrapper.GetField(GetView(viewId, objectName), fieldId)).Description;
            }
            catch (Exception)
            {
                // create from field name
                StringBuilder value = new StringBuilder();
                char last = '\0';

                // split the indivudal words at the '_'
                foreach (char c in fieldId)
                {
                    if (c == '_')
                    {
                        value.Append(' ');
                    }
                    else
                    {
                        // only make it uppercase if the last character was '_' or it's the first charatcer
                        if ((last == '_') || (value.Length == 0))
                        {
                            value.Append(Char.ToUpper(c));
                        }
                        else
                        {
                            value.Append(Char.ToLower(c));
                        }
                    }

                    last = c;
                }

                return value.ToString();
            }
        }

        private object GetView(string viewId, string objectName)
        {
            try
            {
                // viewId names the object the Sage workspace creates; objectName, when given, is
                // read from it as a property through late binding.
                object view = ((IWorkSpace)_logon.Application).CreateObject(viewId);
                if (!String.IsNullOrEmpty(objectName))
                {
                    return view.GetType().InvokeMember(objectName, BindingFlags.GetProperty, null, view, null);
                }

                return view;
            }
            catch (Exception)
            {
                throw;
            }
        }

        // prepare the environment for refreshing the meta data
        private void OpenConnection()
        {
            // Logs on with _system, so ConnectorSettings must be set before any connection is
            // opened.
            _logon = new Sage50Logon();
            _logon.Logon(_system);
            _wrapper = new Sage50APIWrapper(_logon.Application);
        }

        /// <summary>
        /// The wrapper is built on the logon's Application, so it is released first. Calling this
        /// when nothing is open does nothing.
        /// </summary>
        private void CloseConnection()
        {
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

		#endregion

        #region IDisposable Implementation

        /**
		 * <summary>Implementation of Connector Dispose Method.</summary>
		 * */
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Dispose of resources used by the Push Meta Extender.</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Members are only released on the explicit Dispose path; the finalizer path touches
            // no other objects.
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

        ~PushMetaExtender()
        {
            Dispose(false);
        }

        #endregion
    }
}
