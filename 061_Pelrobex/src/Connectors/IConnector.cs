using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Wraps a connector assembly loaded through the COM version thunker. Most calls pass the short
    /// assembly name and the reader flag by ref, and together these select the connector side being
    /// queried.
    /// </summary>
    internal class DotNet45ConnectorShim : ICustomMetaExtender, IDisposable
    {
        protected bool _supportsReader;
        protected bool _supportsPusher;
        protected DotNetVersionThunk.interop.VersionThunkerClass _thunker;
        protected bool _isReader;
        protected string _assembly;
        protected Pelrobex.Utils.DTO.SystemConnectorDTO _connector;
        private string _systemId;
        private List<String> _customRecordAttributes;
        private List<String> _customFieldAttributes;
        protected MetaDataDocument _metaDocument = new MetaDataDocument();

        /// <summary>
        /// Init must run before LoadConnector. The short name kept in _assembly is what later
        /// thunker calls receive, for example "plugins/Foo.Connector.dll" becomes "Foo.Connector".
        /// </summary>
        public DotNet45ConnectorShim(string assembly)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            _thunker = new DotNetVersionThunk.interop.VersionThunkerClass();
#pragma warning restore CS0618 // Type or member is obsolete
            _thunker.Init();

            // The path is passed by ref, so the thunker can change the string before the short
            // name is taken from it.
            _thunker.LoadConnector(ref assembly);

            _assembly = System.IO.Path.GetFileNameWithoutExtension(assembly);
            // These calls do not take the reader flag, so they are unaffected by IsReader still
            // being false at this point.
            _supportsReader = _thunker.ImplementsReader(ref _assembly);
            _supportsPusher = _thunker.ImplementsPusher(ref _assembly);
        }

        public string ConnectorAssembly
        {
            get { return _assembly; }
        }

        public bool SupportsReader
        {
            get { return _supportsReader; }
        }

        public bool SupportsPusher
        {
            get { return _supportsPusher; }
        }

        public string LicenseGroup
        {
            get
            {
                // Queried from the thunker on every read and not cached, because the answer
                // depends on the current IsReader value.
                return _thunker.LicenseGroup(ref _isReader, ref _assembly);
            }
        }

        /// <summary>
        /// The reader subclass sets this to true in its constructor. The base class leaves it
        /// false.
        /// </summary>
        protected bool IsReader
        {
            get { return _isReader; }
            set { _isReader = value; }
        }

        public System.Drawing.Bitmap ConnectorBitmap
        {
            // A new Bitmap is built on every read, and the caller owns it. GDI+ needs the source
            // stream to stay open for the Bitmap's lifetime, so the stream is not disposed here.
            get { return new System.Drawing.Bitmap(new System.IO.MemoryStream(((System.Collections.IEnumerable)_thunker.ConnectorBitmap(ref _isReader, ref _assembly)).Cast<byte>().ToArray())); }
        }

        public List<string> CustomRecordAttributes
        {
            get
            {
                // The list is fetched once and then cached for the life of the shim, so it
                // reflects the IsReader value at the time of the first read.
                if (_customRecordAttributes== null)
                {
                    var returnAttributes = _thunker.CustomRecordAttributes(ref _isReader, ref _assembly);
                    _customRecordAttributes = returnAttributes.Cast<string>().ToList();
                                                                         
                }
                return _customRecordAttributes;
            }
        }

        public List<string> CustomFieldAttributes
        {
            get
            {
                if (_customFieldAttributes == null)
                {
                    var returnAttributes = _thunker.CustomFieldAttributes(ref _isReader, ref _assembly);
                    _customFieldAttributes = returnAttributes.Cast<string>().ToList();

                }
                return _customFieldAttributes;
            }
        }

        public Pelrobex.Utils.DTO.SystemConnectorDTO ConnectorSettings
        {
            get { return _connector; }
            set
            {
                // value must not be null, because SystemId is read straight after. The DTO must
                // also be serialisable by BinaryFormatter.
                _connector = value;
                _systemId = value.SystemId;

                using (var ms = new System.IO.MemoryStream())
                {
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(ms, value);
                    // Boxed as object so that it can be passed by ref to the COM method.
                    object objValue = ms.ToArray();
                    _thunker.SetConnectorSettings(ref _isReader, ref objValue, ref _assembly);
                }
            }
        }

        public string ImportType
        {
            get { return _thunker.GetImportType(ref _isReader, ref _assembly); }
            set
            {
                // The thunker returns the metadata XML for the new import type, and that XML
                // replaces the cached document.
                string newMetaDocument = _thunker.SetImportType(ref _isReader, ref _assembly, ref value);
                ReloadMetaDocument(newMetaDocument);
            }
        }

        public MetaDataDocument MetaDataDocument
        {
            get
            {
                // Every read reloads and prunes the same MetaDataDocument instance, so earlier
                // references to it see the changes.
                ReloadMetaDocument(_thunker.MetaDataDocumentXml(ref _isReader, ref _assembly));
                RemoveUnusedAttributes();
                return _metaDocument;
            }
        }

        /// <summary>
        /// Keeps only the attributes the connector declares as custom, plus the import flag. For
        /// readers it also drops the error and warning message fields.
        /// </summary>
        private void RemoveUnusedAttributes()
        {
            foreach (SystemImport systemImport in _metaDocument)
            {
                foreach (RecordAttributes documentRecord in systemImport.Records)
                {
                    // ToList snapshots the attributes so that removing keys does not break the
                    // enumeration.
                    foreach (var attr in documentRecord.Attributes.ToList())
                    {
                        if (!CustomRecordAttributes.Contains(attr.Key) && attr.Key != GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                        {
                            documentRecord.Attributes.Remove(attr.Key);
                        }
                    }

                    foreach (FieldAttributes fieldAttributes in documentRecord.Fields)
                    {
                        foreach (var attr in fieldAttributes.Attributes.ToList())
                        {
                            if (!CustomFieldAttributes.Contains(attr.Key) && attr.Key != GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
                            {
                                fieldAttributes.Attributes.Remove(attr.Key);
                            }
                        }
                    }

                    if (IsReader)
                    {
                        RemoveField(documentRecord, GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG);
                        RemoveField(documentRecord, GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG);
                    }
                                              
                }
            }
        }

        /// <summary>
        /// Retrieves the list of objects and fields from the source system that this connector's reader supports importing.
        /// </summary>
        public List<SystemImport> PermittedImports
        {
            get
            {
                List<SystemImport> permittedImports = new List<SystemImport>();
                // The cast requires the thunker to return a string array.
                string[] impIds = (string[])_thunker.PermittedImportIds(ref _isReader, ref _assembly);
                // The reload must come before the lookups, because the indexer reads
                // _metaDocument.
                ReloadMetaDocument(_thunker.MetaDataDocumentXml(ref _isReader, ref _assembly));
                foreach (object impId in impIds.ToList())
                {
                    permittedImports.Add(_metaDocument[impId.ToString()]);
                }
                return permittedImports;
            }
        }

        /// <summary>
        /// Return's the displayable name of the connector.
        /// </summary>
        /// <param name="language">The connector's language the identify which connector name is being retrieved.</param>
        /// <returns></returns>
        public string PrettifiedConnectorName(string language)
        {
            return _thunker.PrettifiedConnectorName(ref _isReader, ref _assembly, ref language);
        }


        /// <summary>
        /// Reuses the same MetaDataDocument instance. The private _imports list is cleared and the
        /// private ParseDocument is invoked by reflection, so renaming either member fails here at
        /// run time. LoadXml throws XmlException on malformed XML.
        /// </summary>
        protected void ReloadMetaDocument(string xml)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(xml);
            var param1 = _metaDocument.GetType()
                            .GetField("_imports", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                            .GetValue(_metaDocument) as List<SystemImport>;
            param1.Clear();
            _metaDocument.GetType().GetMethod("ParseDocument", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_metaDocument, new[] { xmlDoc });
        }

        private void RemoveField(RecordAttributes recordAttributes, string fieldId)
        {
            // Only the first field with a matching id is removed.
            FieldAttributes matchingField = recordAttributes.Fields.FirstOrDefault(fld => fld.Id == fieldId);
            if (matchingField != null)
            {
                recordAttributes.Fields.Remove(matchingField);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Implements the dispose method for this class.
        /// </summary>
        public void Dispose()
        {
            // Cleanup
            Dispose(true);
        }

        /// <summary>
        /// Worker method to allow for both implicit and explicity dispose.
        /// </summary>
        /// <param name="disposing">Specify yes to indicate that this is explicit dispose - that is that all resource held by this class are to be disposed. Should be specified as otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            // clean up the connector object
            ReleaseCOMObject(_thunker);
            // Set to null so that a second call skips the release, because ReleaseCOMObject
            // returns on null.
            _thunker = null;
        }

        /// <summary>
        /// Attempts to release the COM object passed to the function, and invoking finalisation of the object.
        /// </summary>
        /// <param name="obj"></param>
        private void ReleaseCOMObject(object obj)
        {
            if (obj == null) { return; }
            // FinalReleaseComObject drops every runtime-callable-wrapper reference, so any later
            // call through this object fails.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(obj);
        }

        /// <summary>
        /// Finaliser for this class.
        /// </summary>
        /// <remarks>
        /// This finaliser will be used in instances where the object is released before the <code>Dispose</code> method is invoked.
        /// </remarks>
        ~DotNet45ConnectorShim()
        {
            Dispose(false);
        }


        #endregion
    }

    /// <summary>
    /// Reader side of the shim. IsReader is set only after the base constructor has finished.
    /// </summary>
    internal class DotNet45ConnectorShimRead : DotNet45ConnectorShim, ICustomReader, IDisposable
    {
        public DotNet45ConnectorShimRead(string assembly) : base(assembly)
        {
            IsReader = true;
        }


        /// <summary>
        /// Returns connector specific reader options that can be applied by the front end and to the ValidateReaderOptions function
        /// </summary>
        /// <returns></returns>
        public IList<Pelrobex.Connectors.ReaderOption> GetReaderOptions(string language)
        {
            List<ReaderOption> options = new List<ReaderOption>();
            object readerOptions = _thunker.ReaderOptions(ref _assembly, ref language);
            // When the thunker returns null, the result is an empty list.
            if (readerOptions != null)
            {
                foreach (var read in ((System.Collections.IEnumerable)readerOptions).Cast<DotNetVersionThunk.interop.ReaderOptInterop>().ToArray())
                {
                    options.Add(new ReaderOption(read.Id, read.Label));
                }
            }
            return options;
        }


        /// <summary>
        /// Validate specified reader options (for example: AccountSoftware=MYOB)
        /// </summary>
        public void ValidateSettings(Pelrobex.JobDefinition.TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
        {
            var def = transformDefinition.GetXml();
            // The array is copied, so the by-ref call cannot replace the caller's array. A null
            // optionValues throws ArgumentNullException.
            var optVals = optionValues.ToArray();

            // Options are converted to interop objects in their original order, so their positions
            // line up with optVals.
            var options2 = new DotNetVersionThunk.interop.ReaderOptInterop[options.Count];
            int idx = 0;
            foreach (var item in options)
            {
                var id = item.Id;
                var label = item.Label;
                var opt = new DotNetVersionThunk.interop.ReaderOptInterop();
                opt.Init(ref id, ref label);
                options2[idx++] = opt;
            }

            _thunker.ValidateReaderOptions(ref _assembly, ref def, ref options2, ref optVals);
            // The document is reloaded so that the cached metadata reflects the connector after
            // validation.
            ReloadMetaDocument(_thunker.MetaDataDocumentXml(ref _isReader, ref _assembly));
        }

        #region IDisposable Members

        /// <summary>
        /// Implements the dispose method for this class.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Cleanup
            Dispose(true);
        }

        /// <summary>
        /// Worker method to allow for both implicit and explicity dispose.
        /// </summary>
        /// <param name="disposing">Specify yes to indicate that this is explicit dispose - that is that all resource held by this class are to be disposed. Should be specified as otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            // This method hides the base Dispose(bool) and does not override it. Explicit disposal
            // reaches the COM release through the base Dispose(), which calls the base
            // Dispose(true).
            if (disposing)
            {
                Dispose();
            }

            // clean up the connector object
            _thunker = null;
        }

        /// <summary>
        /// Finaliser for this class.
        /// </summary>
        /// <remarks>
        /// This finaliser will be used in instances where the object is released before the <code>Dispose</code> method is invoked.
        /// </remarks>
        ~DotNet45ConnectorShimRead()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a legacy reader with a connector reader. Only internal code can construct it.
    /// </summary>
    public class GetReaderResult
    {
        internal GetReaderResult(Pelrobex.Data.Transform.IReader legacyReader, IConnectorReader connectorReader)
        {
            this.LegacyReader = legacyReader;
            this.ConnectorReader = connectorReader;
        }
        public Pelrobex.Data.Transform.IReader LegacyReader { get; private set; }
        public IConnectorReader ConnectorReader { get; private set; }
    }


    public interface ISage50Lookup
    {
        string[] LookupReturnInterop(string systemId, string entityId, string lookupField, string lookupValue, ref string[] returnFields, bool mustReturnValue);
        void Close();
    }

    public interface ISageCrmLookup
    {
        // Performs a simple lookup based on lookupValues and tries to return returnFields. Not specifying returnFields
        // will only return the Key field in the return string
        // lookupFields and lookupValues is a string array that contain a collection of fields.
        string LookupInterop(string systemId, string entityId, ref string[] lookupFields, ref string[] lookupValues, string returnFields, bool mustReturnValue);
        /// <summary>
        /// Performs a custom lookup against the database using an SQL WHERE clause plus system constants.
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="entityId"></param>
        /// <param name="whereQuery">SQL WHERE clause to be executed</param>
        /// <param name="returnField"></param>
        /// <returns></returns>
        string LookupCustomWhere(string systemId, string entityId, string whereQuery, string returnField, bool mustReturnValue);
        /// <summary>
        /// Performs a simple lookup based on lookupFields and lookupValues. returnFields contains the
        /// set of fields that will be returned in the returnValues. Should return an empty set if no
        /// values are found.
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="entityId"></param>
        /// <param name="lookupFields"></param>
        /// <param name="lookupValues"></param>
        /// <param name="returnFields"></param>
        /// <returns></returns>
        string[] LookupReturnMultiValsInterop(string systemId, string entityId, ref string[] lookupFields, ref string[] lookupValues, ref string[] returnFields, bool mustReturnValue);
        /// <summary>
        /// Verifies that a given DropDownValue ID exists for a given field/CrmEntity.
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="entityId"></param>
        /// <param name="fieldId"></param>
        /// <param name="value"></param>
        /// <param name="mustMatch"></param>
        /// <returns></returns>
        bool VerifyDropDownValue(string systemId, string entityId, string fieldId, string value, bool mustMatch);
        /// <summary>
        /// Translates a given DropDownValue ID and returns the DropDownValue string for a given field//CrmEntity.
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="entityId"></param>
        /// <param name="fieldId"></param>
        /// <param name="value"></param>
        /// <param name="mustMatch"></param>
        /// <returns></returns>
        string TranslateDropDownValue(string systemId, string entityId, string fieldId, string value, bool mustMatch);
    }
}
