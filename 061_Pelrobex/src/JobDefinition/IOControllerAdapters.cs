/*
 * Connects a transform definition to three kinds of data source, and each adapter reads its
 * settings from the PropertyHelper held by the base class. The file adapter takes a snapshot of
 * the files in a directory that match a filter. It hands back one whole file per fetch and moves a
 * cursor forward, and ResetController retakes the snapshot and rewinds. The database adapter
 * decrypts and resolves a connection string, then proves it by opening a connection, trying OLE DB
 * before ODBC. The HTTP adapter forwards its reads to an HttpController that its constructor sets
 * up from the encoding, URL and proxy properties.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using System.Xml.Serialization;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils.Data;
using Pelrobex.Resources;
using Pelrobex.IOControllers.HttpController;
using Pelrobex.Globalisation;

namespace Pelrobex.JobDefinition {
    #region FileIOControllerAdapter
    internal class FileIOControllerAdapter : IOControllerAdapter {

        /// <summary>
        /// Snapshot taken by ResetController, or lazily by the first fetch; it stays null until
        /// then, and EOF reports that as end of data.
        /// </summary>
        private FileInfo[] _matchingFiles;
        /// <summary>
        /// Index into the snapshot of the next file to read; it moves past a file once that file is
        /// opened or found missing.
        /// </summary>
        private int _recordPos;

        public FileIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller)
            : base(tfmDef, controller) {
        }

        private string FilePath {
            get {
                return _controller.GetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC);
            }
        }

        private string FileName {
            get {
                return _controller.GetProperty(GlobalResources.XML_ATTR_FILE_FILTER);
            }
        }

        /// <summary>
        /// The getter reads the encoding attribute of the file controller's properties rather than
        /// any value kept by the base class.
        /// </summary>
        public override String CharacterEncoding {

            get {
                return _controller.GetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD);
            }

            set {
                base.CharacterEncoding = value;
            }
        }

        /// <summary>
        /// GetUpperBound(0) is the last index, so with 3 files EOF turns true once _recordPos
        /// reaches 3; an empty snapshot has upper bound -1 and is at EOF from the start.
        /// </summary>
        internal override bool EOF {
            get {
                return ((_matchingFiles == null) || (_recordPos > _matchingFiles.GetUpperBound(0)));
            }
        }

        /// <summary>
        /// Returns false when the directory or filter property is empty or nothing matches, but
        /// throws FileNotFoundException when the directory is missing. It lists the directory
        /// afresh rather than using the snapshot, so a file added since ResetController counts
        /// here.
        /// </summary>
        internal override bool IsValidController() {
            string filePath = this.FilePath;
            string fileName = this.FileName;

            if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(fileName)) {
                if (!Directory.Exists(filePath)) {
                    throw new FileNotFoundException(string.Format(JobDefinitionRsrc.TFM_DEF_READ_INITIATOR_INVALID_FILE_PATH, filePath));
                }

                FileInfo[] matchingFiles = this.GetMatchingFiles();
                if (matchingFiles.Length > 0) {
                    // Opening the first match as text and disposing it at once only proves that
                    // the file can be opened; an error while opening propagates instead of
                    // returning false.
                    using (File.OpenText(matchingFiles[0].FullName)) {
                        return true;
                    }
                }
            }
            return false;
        }

        internal override void ResetController() {
            _matchingFiles = this.GetMatchingFiles();
            _recordPos = 0;
        }

        /// <summary>
        /// Every call revalidates, which rescans the directory, then reads the file at the cursor
        /// into memory. Null comes back when validation fails or the listed file has gone. In both
        /// cases the cursor still advances when a snapshot exists, so the caller can keep calling
        /// until EOF.
        /// </summary>
        internal override byte[] FetchNextBinaryData() {
            FileStream fs = null;

            try {
                if (this.IsValidController()) {
                    // The first fetch after construction builds the snapshot itself, so
                    // ResetController need not be called before reading.
                    if (_matchingFiles == null) this.ResetController();

                    try {
                        fs =_matchingFiles[_recordPos].Open(FileMode.Open, FileAccess.Read);
                        // The cursor moves as soon as Open succeeds, so CurrentSource afterwards
                        // names the following file, not the one being read.
                        _recordPos++;
                    }
                    catch (FileNotFoundException) {
                        // File was in list but has been removed
                        _recordPos++;
                        // Returning null here lets the caller move past a file deleted between the
                        // listing and the open.
                        return null;
                    }

                    // The whole file is read into one buffer sized from the stream length, which
                    // is cast to int for Read.
                    long streamLength = fs.Length;
                    byte[] data = new byte[streamLength];

                    fs.Read(data, 0, (int)streamLength);

                    return data;
                }
                // No matching file is left to read, so this entry in the snapshot is skipped.
                if (_matchingFiles != null) _recordPos++;
                return null;
            }
            finally {
                // Runs on every path, including the early null returns, so the stream opened at
                // the cursor is released.
                if (fs != null) {
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// Throws MissingConfigException, naming the encoding attribute and the transform id, when
        /// no encoding is set, before any file is touched. The bytes from FetchNextBinaryData, null
        /// included, then go to EncodingTools.DecodeString.
        /// </summary>
        internal override string FetchNextTextData() {
            string encoding = this.CharacterEncoding;

            if (string.IsNullOrEmpty(encoding)) {
                throw new Pelrobex.Utils.Data.MissingConfigException(GlobalResources.XML_ATTR_ENCODING_METHOD, _trfmDef.TransformId);
            }

            byte[] data = this.FetchNextBinaryData();
            return EncodingTools.DecodeString(data, encoding);
        }

        /// <summary>
        /// The filter property serves as a DirectoryInfo.GetFiles search pattern, such as *.txt,
        /// over the top directory only, and each call returns a new listing.
        /// </summary>
        internal FileInfo[] GetMatchingFiles() {
            DirectoryInfo dir = new DirectoryInfo(this.FilePath);
            return dir.GetFiles(this.FileName);
        }

        internal override void SetOption(string option, object value) {
            // Options not supported for this adapter
        }

        /// <summary>
        /// Reports the full path at the cursor, so after fetching file 0 of 3 it names file 1. At
        /// EOF, including before any snapshot exists, it returns an empty string.
        /// </summary>
        internal override string CurrentSource() {
            if (!EOF) {
                FileInfo fi = _matchingFiles[_recordPos];
                return fi.FullName;
            }
            return string.Empty;
        }

        internal override void WriteDataSet(string text) {
            throw new NotImplementedException();
        }

        internal override void WriteDataSet(byte[] data) {
            throw new NotImplementedException();
        }
    }
    #endregion

    #region DBIOControllerAdapter

    internal class DBIOControllerAdapter : IOControllerAdapter {

        #region Fields

        /// <summary>
        /// Applied only to the ODBC attempt in OpenConnection; the OLE DB attempt uses whatever the
        /// connection string itself sets.
        /// </summary>
        private const int DATABASE_CONNECT_TIMEOUT = 10; // seconds - default is 15secs

        #endregion Fields

        #region Constructor

        public DBIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller)
            : base(tfmDef, controller) {

        }

        #endregion

        #region IControllerAdapter Members

        internal override bool EOF {
            get {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The stored string is decrypted, then a managed connection is swapped for its
        /// ManagedConnectionString. An empty result returns false, while a string that cannot
        /// connect makes OpenConnection throw JobDefinitionException, so false means unconfigured
        /// rather than unreachable.
        /// </summary>
        internal override bool IsValidController() {
            string connectionString = _controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
            connectionString = Encryption.DecryptString(connectionString);
            // Resolve managed connection strings
            ManagedDatabaseConnection mdc = new ManagedDatabaseConnection(connectionString);
            if (mdc.IsManaged)
                connectionString = mdc.ManagedConnectionString;
            else
                connectionString = mdc.ConnectionString;

            if (!string.IsNullOrEmpty(connectionString)) {
                // The connection is opened only as a test and is disposed as soon as the method
                // returns.
                using (DbConnection conn = OpenConnection(connectionString)) {
                    return true;
                }
            }
            return false;
        }

        internal override byte[] FetchNextBinaryData() {
            this.IsValidController();

            return null;
        }

        internal override string FetchNextTextData() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Tries OLE DB with the string as given, then ODBC with a Connect Timeout added. The first
        /// connection that opens is returned still open, and the caller owns and disposes it.
        /// </summary>
        private DbConnection OpenConnection(string connectionString) {
            DbConnection conn = null;

            Exception ex = null;
            // Attempt to use an OLE DB connection first
            try {
                conn = new OleDbConnection(connectionString);
                conn.Open();
                return conn;
            }
            catch (Exception ex1) {
                // The OLE DB error is kept so that its message can be reported if ODBC also fails.
                ex = ex1;
                // Connection failed using OLE DB so attempt to use ODBC
            }
            try {
                // OdbcConnectionStringBuilder parses the string and sets the Connect Timeout key,
                // replacing any timeout already present.
                conn = new OdbcConnection(new OdbcConnectionStringBuilder(connectionString) { { "Connect Timeout", DATABASE_CONNECT_TIMEOUT } }.ToString());
                conn.Open();
                return conn;
            }
            catch (Exception ex2) {
                // Throw exception chosing the far most detailed exceptiom, theory being if the driver doesn't exist that will be what's thrown on an OLE DB connection however if one does exist it will be more detailed
                ex2 = ((ex != null) && (ex.GetType() != typeof(ArgumentException))) ? ex : ex2;
                // The type test is exact. An OLE DB ArgumentException, such as one thrown for a
                // string OLE DB cannot parse, yields the ODBC message, while an OleDbException
                // keeps the OLE DB message.
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.DB_READ_ADAPTER_CANNOT_CONNECT_TO_DB, Environment.NewLine, ex2.Message));
            }
        }

        internal override void SetOption(string option, object value) {
            // Options not supported for this adapter
        }

        internal override string CurrentSource() {
            return string.Empty;
        }
        #endregion

        #region IWriteTransform Members

        internal override void WriteDataSet(string text) {
            throw new NotImplementedException();
        }

        internal override void WriteDataSet(byte[] data) {
            throw new NotImplementedException();
        }
        #endregion

        internal override void ResetController() {
            throw new NotImplementedException();
        }
    }
    #endregion

    #region HttpIOControllerAdapter
    /// <summary>
    /// Passes reads, EOF, validation, source name and reset straight to an HttpController; the
    /// adapter itself only supplies the settings.
    /// </summary>
    internal class HttpIOControllerAdapter : IOControllerAdapter {

        #region Private Members
        /// <summary>
        /// Created with the instance, before the constructor body runs, and never replaced, so the
        /// settings given to Initialise stay in force for the adapter's life.
        /// </summary>
        private readonly Pelrobex.IOControllers.HttpController.IHttpController _IOController = new Pelrobex.IOControllers.HttpController.HttpController();

        #endregion

        #region Constructor
        public HttpIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller)
            : base(tfmDef, controller) {
            // CharacterEncoding here is the override below, which reads the HTTP encoding
            // property; _controller is already set by the base constructor when this runs.
            _IOController.Initialise(this.CharacterEncoding, _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL), _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY));
        }
        #endregion

        #region ControllerAdapter Members

        internal override bool EOF {
            get {
                return _IOController.EOF;
            }
        }

        /// <summary>
        /// Stored under the HTTP-specific encoding property. Setting it after construction changes
        /// only the property, because Initialise has already received the earlier value.
        /// </summary>
        public override String CharacterEncoding {
            get {
                return _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING);
            }

            set {
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING, value, false);
            }
        }

        internal override bool IsValidController() {
            return _IOController.IsValidController();
        }

        internal override byte[] FetchNextBinaryData() {
            return _IOController.FetchNextBinaryData();
        }

        internal override string FetchNextTextData() {
            return _IOController.FetchNextTextData();
        }

        internal override void SetOption(string option, object value) {
            // Options not supported for this adapter
        }

        internal override string CurrentSource() {
            return _IOController.CurrentSource();
        }

        #endregion

        #region IWriteTransform Members

        /// <summary>
        /// This adapter only reads, so both write overloads throw NotSupportedException.
        /// </summary>
        internal override void WriteDataSet(string text) {
            throw new NotSupportedException();
        }

        internal override void WriteDataSet(byte[] data) {
            throw new NotSupportedException();
        }
        #endregion

        internal override void ResetController() {
            _IOController.ResetController();
        }
    }
    #endregion
}
