using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using interop.sage50;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Class allowing the Sage50 connector to extend the designer
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PushMetaExtender : ICustomMetaExtender, IDisposable
    {
        /// <summary>
        /// The metadata dictionary file
        /// </summary>
        private const string META_DATA_DICTIONARY = "Sage50Meta2013.xml";

        /// <summary>
        /// The system connector
        /// </summary>
        private SystemConnectorDTO _system;

        /// <summary>
        /// The meta data document
        /// </summary>
        private readonly MetaDataDocument _metaDataDocument;

        /// <summary>
        /// The current import type
        /// </summary>
        private string _currentImport;

        /// <summary>
        /// Dictionary of record types and their defaults
        /// </summary>
        private Dictionary<string, object> _recordTypes = new Dictionary<string, object>();

        /// <summary>
        /// Dictionary to avoid continual updating of Sage50 metadata
        /// </summary>
        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        /// <summary>
        /// A logon instance
        /// </summary>
        private Sage50Logon _logon;

        /// <summary>
        /// An API wrapper instance
        /// </summary>
        private Sage50APIWrapper _wrapper;

        /// <summary>
        /// The record type
        /// </summary>
        private const string RECORD_ATTRIB_TYPE = "type";
        /// <summary>
        /// The record object id
        /// </summary>
        private const string RECORD_ATTRIB_OBJECT_ID = "object";

        /// <summary>
        /// Name of the bitmap
        /// </summary>
        private const string CONNECTOR_BITMAP = "PushIcon.bmp";

        /// <summary>
        /// Initializes a new instance of the <see cref="PushMetaExtender"/> class.
        /// </summary>
        public PushMetaExtender()
        {
            // assembly resolver for interops
            AssemblyResolver.Initialise();

            // The metadata dictionary is embedded in this assembly and loaded once per instance.
            _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(
                META_DATA_DICTIONARY, this.GetType().Assembly));
        }

        /// <summary>
        /// Pretty name of this connector.
        /// </summary>
        /// <param name="language">The local language.</param>
        /// <returns></returns>
        public string PrettifiedConnectorName(string language)
        {
            return Sage50Rsrc.CONNECTOR_NAME;
        }

        /// <summary>
        /// Gets the Sage50 meta data document which describes the targetted data model
        /// </summary>
        public MetaDataDocument MetaDataDocument
        {
            get
            {
                return _metaDataDocument;
            }
        }

        /// <summary>
        /// Gets the connector bitmap that represents this connector
        /// </summary>
        public Bitmap ConnectorBitmap
        {
            get
            {
                // A new Bitmap is built on each call, so the caller owns and disposes it.
                return new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP,
                    this.GetType().Assembly));
            }
        }

        /// <summary>
        /// Gets the custom record attributes
        /// </summary>
        public List<string> CustomRecordAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets the custom field attributes
        /// </summary>
        public List<string> CustomFieldAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets or sets the connector credentials
        /// </summary>
        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _system;
            }
            set
            {
                // Company checks run only when the system changes; setting the same system id
                // again does nothing.
                if (_system == null || _system.SystemId != value.SystemId)
                {
                    if (_logon == null)
                    {
                        _logon = new Sage50Logon();
                    }

                    // given our connection has now changed we can attempt to retrieve
                    // and set the default settings for the imports
                    _logon.CheckCompany(value);
                    _system = value;
                }
            }
        }

        /// <summary>
        /// Gets the permitted imports.
        /// </summary>
        public List<SystemImport> PermittedImports
        {
            get
            {
                // localise these
                foreach (SystemImport import in _metaDataDocument)
                {
                    // Import ids must parse as integers that match Sage50ImportType values, or
                    // Convert throws.
                    Sage50ImportType importType = (Sage50ImportType)Convert.ToInt32(import.Id);
                    import.Name = ResourceEnumConverter.ConvertToString(importType);
                }
                // A new list is returned, but the import objects in it are the document's own,
                // renamed in place.
                return new List<SystemImport>(_metaDataDocument);
            }
        }

        /// <summary>
        /// Gets or sets the current import type
        /// </summary>
        public string ImportType
        {
            get
            {
                return _currentImport;
            }
            set
            {
                bool requireConnection = false;
                try
                {
                    // Descriptions are loaded once per import and record pair in each session; the
                    // flags stop reconnecting to Sage50 every time the type is set.
                    foreach (RecordAttributes attribs in _metaDataDocument[value])
                    {
                        string recordId = attribs.Id;
                        string key = value + "-" + recordId;

                        if (!_fieldUpdateFlag.ContainsKey(key) || !_fieldUpdateFlag[key])
                        {
                            if (!requireConnection)
                            {
                                // The connection is opened at most once per set, and only when
                                // some record still needs descriptions.
                                OpenConnection();
                                requireConnection = true;
                            }

                            // this just needs to be performed once per session
                            foreach (FieldAttributes fieldAttribs in attribs.Fields)
                            {
                                string fieldId = fieldAttribs.Id;
                                string recordType = attribs.Attributes[RECORD_ATTRIB_TYPE];
                                string objectId = attribs.Attributes.ContainsKey(RECORD_ATTRIB_OBJECT_ID) ?
                                    attribs.Attributes[RECORD_ATTRIB_OBJECT_ID] : string.Empty;

                                try
                                {
                                    // One failing field does not stop the rest; it keeps its
                                    // existing description.
                                    fieldAttribs.Description = FieldDescriptionPrivate(recordType, objectId, fieldId);
                                }
                                catch (Exception)
                                {
                                    // no environment installed?
                                }
                            }

                            _fieldUpdateFlag[key] = true;
                        }
                    }
                    // The import type is stored only when the loop completes; the finally still
                    // closes any opened connection.
                    _currentImport = value;
                }
                finally
                {
                    if (requireConnection)
                    {
                        CloseConnection();
                    }
                }
            }
        }

        #region Connection Handling

        /// <summary>
        /// Finds the field description
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="fieldId">The field id.</param>
        /// <returns></returns>
        private string FieldDescription(string viewId, string objectName, string fieldId)
        {
            string description = string.Empty;
            try
            {
                OpenConnection();
                description = FieldDescriptionPrivate(viewId, objectName, fieldId);
            }
            finally
            {
                CloseConnection();
            }
            return description;
        }

        /// <summary>
        /// Fields the description private.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="fieldId">The field id.</param>
        /// <returns></returns>
        private string FieldDescriptionPrivate(string viewId, string objectName, string fieldId)
        {
            try
            {
                // When no object name is given, the view itself holds the field.
                object mainRecord = GetView(viewId, objectName);
                sdoField field = _wrapper.GetField(mainRecord, fieldId);

                return field.Description;
            }
            catch (Exception)
            {
                // split udd fields
                StringBuilder fieldBuilder = new StringBuilder();
                char last = char.MinValue;

                foreach (char c in fieldId)
                {
                    if (c == '_')
                    {
                        fieldBuilder.Append(' ');
                    }
                    else if (last == '_' || fieldBuilder.Length == 0)
                    {
                        fieldBuilder.Append(char.ToUpper(c));
                    }
                    else
                    {
                        fieldBuilder.Append(char.ToLower(c));
                    }
                    last = c;
                }
                return fieldBuilder.ToString();
            }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <returns></returns>
        private object GetView(string viewId, string objectName)
        {
            try
            {
                object view = _logon.Application.CreateObject(viewId);
                if (!string.IsNullOrEmpty(objectName))
                {
                    // The object name is read as a property of the view through late binding, so a
                    // misspelt name throws.
                    return view.GetType().InvokeMember(objectName, BindingFlags.GetProperty,
                        null, view, null);
                }
                else
                {
                    return view;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        private void OpenConnection()
        {
            // Each open makes a new logon, so any logon left by ConnectorSettings is replaced.
            _logon = new Sage50Logon();
            _logon.Logon(_system);
            _wrapper = new Sage50APIWrapper(_logon.Application);
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        private void CloseConnection()
        {
            // The wrapper is released before the logon whose application it uses.
            if (_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }

            if (_logon != null)
            {
                _logon.Dispose();
                _logon = null;
            }
        }
        #endregion Connection Handling

        /// <summary>
        /// Finalizes an instance of the <see cref="PushMetaExtender"/> class.
        /// </summary>
        ~PushMetaExtender()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resource used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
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
    }
}
