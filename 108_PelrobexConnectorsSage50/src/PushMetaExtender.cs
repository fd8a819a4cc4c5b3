namespace Pelrobex.Connectors.Sage50
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Text;
  using Resources;
  using Utils;
  using Utils.DTO;

  /// <summary>
  /// Provides meta information pertinent to the connector
  /// </summary>
  [ComVisible(false)]
  public class PushMetaExtender : ICustomMetaExtender, IDisposable
  {
    private const string META_DATA_DICTIONARY = "Sage50Meta2013.xml";
    private const string RECORD_ATTRIB_TYPE = "type";
    private const string RECORD_ATTRIB_OBJECT_ID = "object";

    private const string CONNECTOR_BITMAP = "PushIcon.bmp";
    private SystemConnectorDTO _system;

    // DATA Members
    private string _currentImport;
    private Sage50Logon _logon;
    private Sage50APIWrapper _wrapper;
    private readonly MetaDataDocument _metaDataDocument;
    private Dictionary<string, dynamic> _recordTypes = new Dictionary<string, dynamic>();

    /// <summary>
    /// Initializes a new instance of the PushMetaExtender class.
    /// </summary>
    public PushMetaExtender()
    {
      AssemblyResolver.Initialise();
      _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, this.GetType().Assembly));
    }

    readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

    #region Public Properties

    /// <summary>
    /// Gets any language independent naming applicable to the connector.
    /// </summary>
    /// <returns>The friendly connector name</returns>
    public string PrettifiedConnectorName(string language)
    {
      return Sage50Rsrc.CONNECTOR_NAME;
    }

    /// <summary>
    /// Gets the metadata document which describes the system import
    /// </summary>
    public MetaDataDocument MetaDataDocument
    {
      get
      {
        return _metaDataDocument;
      }
    }

    /// <summary>
    /// Gets the system specific connector image
    /// </summary>
    public Bitmap ConnectorBitmap
    {
      get { return new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, this.GetType().Assembly)); }
    }

    /// <summary>
    /// Gets the custom defined field attributes required by the connector
    /// </summary>
    public List<string> CustomRecordAttributes
    {
      get
      {
        // No custom record attributes in this and future versions of sage 50.
        return new List<string> { };
      }
    }

    /// <summary>
    /// Gets the custom defined field attributes required by the connector
    /// </summary>
    public List<string> CustomFieldAttributes
    {
      get
      {
        // No custom field attributes in this and future versions of sage 50.
        return new List<string> { };
      }
    }

    /// <summary>
    /// Gets or sets the system connector associated with this entity.
    /// This allows the PushMetaExtender to act as if it were
    /// directly connected to a system and extract special elements,
    /// such as lookup lists, etc
    /// </summary>
    public SystemConnectorDTO ConnectorSettings
    {
      get
      {
        return _system;
      }

      set
      {
        // Settings are only re-validated when the system id changes, and CheckCompany throws
        // before the new value is stored if logon fails.
        if (this._system == null || this._system.SystemId != value.SystemId)
        {
          if (_logon == null)
          {
            _logon = new Sage50Logon();
          }

          _logon.CheckCompany(value);
          this._system = value;
        }
      }
    }

    /// <summary>
    /// Gets the predefined imports permitted for this extender
    /// </summary>
    public List<SystemImport> PermittedImports
    {
      get
      {
        // Manipulate the pre-sets to extract the resource name for the relevant enumeration entry.

        foreach (SystemImport import in _metaDataDocument)
        {
          // Each import id must parse to an integer matching a Sage50ImportType value; the display
          // name is replaced on every read of this property.
          var importType = (Sage50ImportType)Convert.ToInt32(import.Id);
          import.Name = ResourceEnumConverter.ConvertToString(importType);
        }

        return new List<SystemImport>(_metaDataDocument);
      }
    }

    /// <summary>
    /// Gets or sets the import type in which this extender is being utilised.
    /// </summary>
    public string ImportType
    {
      get
      {
        return _currentImport;
      }

      set
      {
        bool open = false;

        try
        {
          foreach (RecordAttributes record in _metaDataDocument[value])
          {
            var recordId = record.Id;

            var recordKey = value + "-" + recordId;

            // Descriptions are fetched once per import and record key, and a connection is opened
            // only if at least one record still needs them.
            if (!_fieldUpdateFlag.ContainsKey(recordKey) || _fieldUpdateFlag[recordKey] == false)
            {
              if (!open)
              {
                OpenConnection();
                open = true;
              }

              foreach (Connectors.FieldAttributes fieldAttributes in record.Fields)
              {
                var fieldId = fieldAttributes.Id;
                var viewId = record.Attributes[RECORD_ATTRIB_TYPE];
                var objectName = record.Attributes.ContainsKey(RECORD_ATTRIB_OBJECT_ID) ? record.Attributes[RECORD_ATTRIB_OBJECT_ID] : string.Empty;

                try
                {
                  // Failures are swallowed so one unreadable field does not stop the others;
                  // FieldDescriptionPrivate already falls back to a name derived from the field
                  // id.
                  fieldAttributes.Description = FieldDescriptionPrivate(viewId, objectName, fieldId);
                }
                catch (Exception)
                {
                  //Do nothing? We don't error here...
                }
              }
              _fieldUpdateFlag[recordKey] = true;
            }
          }

          // The import type is only recorded after every description step has run, and the
          // connection is closed in the finally either way.
          _currentImport = value;
        }
        finally
        {
          if (open)
          {
            CloseConnection();
          }
        }
      }
    }

    #endregion Public Properties
    #region Helper Methods

    /// <summary>
    /// Returns the field description from the sage50 schema
    /// </summary>
    /// <param name="viewId">The sage50 view id used, parent object if you will</param>
    /// <param name="objectName">name of the object we require from parent view, can be null</param>
    /// <param name="fieldId">The field Id</param>
    /// <returns>The description of the field from sage50 schema.</returns>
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


    /// <summary>
    /// Returns the field description from the sage50 schema
    /// </summary>
    /// <param name="viewId">The sage50 view id used, parent object if you will</param>
    /// <param name="objectName">name of the object we require from parent view, can be null</param>
    /// <param name="fieldId">The field Id</param>
    /// <returns>The description of the field from sage50 schema.</returns>
    private string FieldDescriptionPrivate(string viewId, string objectName, string fieldId)
    {
      try
      {
        object identifier = fieldId;
        // The description comes from the live SDO schema; any failure here falls back to a name
        // built from the field id.
        return _wrapper.GetField(GetView(viewId, objectName), fieldId).Description;
      }
      catch (Exception)
      {
        StringBuilder output = new StringBuilder();
        char prev = '\0';

        // The field id is turned into a readable name, so "ACCOUNT_REF" becomes "Account Ref".
        foreach (var c in fieldId)
        {
          if (c == '_')
          {
            output.Append(' ');
          }
          else if (prev == '_' || output.Length == 0)
          {
            output.Append(char.ToUpper(c));
          }
          else
          {
            output.Append(char.ToLower(c));
          }

          prev = c;
        }

        return output.ToString();
      }
    }

    /// <summary>
    /// Returned a viewpoint from a parent View Id
    /// </summary>
    /// <param name="viewId">The sage50 view id</param>
    /// <param name="objectName">name of the object we require from parent view, can be null</param>
    /// <returns>The sage50 viewpoint object</returns>
    private object GetView(string viewId, string objectName)
    {
      try
      {
        object view = _logon.Application.CreateObject(viewId);
        if (!string.IsNullOrEmpty(objectName))
        {
          return view.GetType().InvokeMember(objectName, BindingFlags.GetProperty, null, view, null);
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
    /// Opens and initialises the sage50 wrapper
    /// </summary>
    private void OpenConnection()
    {
      // A fresh logon is made each time and replaces any earlier _logon without closing it, so
      // every OpenConnection must be paired with CloseConnection.
      _logon = new Sage50Logon();
      _logon.Logon(_system);
      _wrapper = new Sage50APIWrapper(_logon.Application);
    }

    /// <summary>
    /// Closes the sage50 wrapper
    /// </summary>
    private void CloseConnection()
    {
      // The wrapper is disposed before the logon closes, so it never holds a workspace that has
      // already been released.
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

    #endregion Helper Methods
    #region IDisposable implementation

    /// <summary>
    /// Disposes of all local and static resources
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes of all local and static resources
    /// </summary>
    /// <param name="disposing">True to dispose of all managed resources</param>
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

    /// <summary>
    /// Destructor for PushMetaExtender
    /// </summary>
    ~PushMetaExtender()
    {
      Dispose(false);
    }

    #endregion IDisposable implementation
  }
}
