/*
 * Reads the files in a configured directory that match a file pattern as records, one whole file
 * per fetch, and writes text or bytes back to generated file paths. ResetController takes a
 * snapshot of the matching files, and FetchNextBinaryData steps through it with _recordPos while
 * EOF compares that position with the end of the snapshot. The path of the file read last is kept
 * for GetField. Writes build their target path through TransactionalFile from the same directory
 * and pattern properties.
 */
namespace Pelrobex.Data.Transform {

	using Pelrobex.Utils;
	using Pelrobex.Functions;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Pelrobex.JobDefinition;
	using Pelrobex.Resources;
	using System.Text;
	using Pelrobex.Globalisation;

	public class FileIOControllerAdapter : IOControllerAdapter {

        /// <summary>
        /// Snapshot taken by ResetController; files added later are not seen until the next reset.
        /// </summary>
        private FileInfo[] _matchingFiles;
        private int _recordPos;
        private bool _binaryDataSet;

		public FileIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller)
			: base(tfmDef, controller) { }

        /// <summary>
        /// Directory that is scanned for input and used as the base for output paths.
        /// </summary>
        private string FilePath {
            get {
                return _controller.GetProperty(
                    GlobalResources.XML_ATTR_DIRECTORY_LOC);
            }
        }

        /// <summary>
        /// Pattern passed to DirectoryInfo.GetFiles, so wildcards such as *.csv select several
        /// files.
        /// </summary>
        private string FileName {
            get {
                return _controller.GetProperty(
                    GlobalResources.XML_ATTR_FILE_FILTER);
            }
        }

        public override List<string> ControllerFields {
            get {
                return new List<string> {
                    GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT
                };
            }
        }

        public override string CharacterEncoding {
            get { return base._controller.GetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD); }
            set { base.CharacterEncoding = value; }
        }

        #region Properties
        public override bool Monitor {
            get {
                throw new System.NotImplementedException();
            }
            set {

            }
        }

        public override bool SupportsMonitor {
            get { return false; }
        }
        #endregion
        #region Initiator Members

        public override bool EOF {
            // True before the first reset as well as after the last file, for example with 3 files
            // once _recordPos reaches 3.
            get { return this._matchingFiles == null || this._recordPos > this._matchingFiles.GetUpperBound(0); }
        }

        /// <summary>
        /// Returns false when either setting is empty or no file matches; throws if the directory
        /// does not exist.
        /// </summary>
        public override bool IsValidController() {
            string filePath = FilePath;
            string fileName = FileName;

            if (!(string.IsNullOrEmpty(filePath) || string.IsNullOrEmpty(fileName))) {
                if (!Directory.Exists(filePath))
                    throw new FileNotFoundException(
                        string.Format(GlobalResources.TFM_DEF_READ_INITIATOR_INVALID_FILE_PATH, filePath));

                var matchingFiles = GetMatchingFiles();

                if (matchingFiles.Length > 0) {
                    // Opening the first match with shared read access proves it can be read; the
                    // handle is closed before true is returned.
                    using (File.Open(matchingFiles[0].FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void ResetController() {
            this._matchingFiles = this.GetMatchingFiles();
            this._recordPos = 0;
        }

        public override byte[] FetchNextBinaryData() {
            FileStream fs = null;
            
            try{
                
                // IsValidController scans the directory again on every fetch, so each fetch can
                // throw on a missing directory or return null when nothing matches.
                if (IsValidController()) {
                    if (_matchingFiles == null)			// After reset record pos is 0
                        ResetController();

                    try {
                        fs = _matchingFiles[_recordPos].Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        _currentFile = _matchingFiles[_recordPos].FullName;
                        // The position advances before reading, so a file that fails during the
                        // read is not tried again.
                        _recordPos++;       // Move on irrespective of any error with the current file.
                    } catch (FileNotFoundException) {
                        // The requested file is not found, so stop here
                        _recordPos++;       // Move on irrespective of any error with the current file.
                        return null;
                    }

                    long numBytes = fs.Length;
                    byte[] bytes = new byte[numBytes];
                    // Reads the whole file into one array, which limits a file to the int range of
                    // bytes; a read may return fewer bytes than asked, so it is repeated.
                    int offset = 0;
                    int read;
                    while (offset < numBytes && (read = fs.Read(bytes, offset, (int)numBytes - offset)) > 0)
                        offset += read;
                    return bytes;
                } else {
                    return null;
                }
            } finally {
                if (fs != null)
                    fs.Dispose();
            }
        }

        /// <summary>
        /// Throws MissingConfigException when no encoding is set; otherwise decodes the whole file
        /// with that encoding.
        /// </summary>
        public override string FetchNextTextData() {
            var encoding = this.CharacterEncoding;
            if (string.IsNullOrEmpty(encoding))
                throw new MissingConfigException(GlobalResources.XML_ATTR_ENCODING_METHOD, base._tfmDef.TransformId);

            return EncodingTools.DecodeString(this.FetchNextBinaryData(), encoding);
        }

        internal FileInfo[] GetMatchingFiles() {
            DirectoryInfo fileDirInfo = new DirectoryInfo(FilePath);
            return fileDirInfo.GetFiles(FileName);
        }
        #endregion

        /// <summary>
        /// Only the binary data set option is recognised; other options are ignored.
        /// </summary>
        public override void SetOption(string option, object value) {
            if (option == GlobalResources.XML_FILE_IO_BINARY_DATASET_OPTION)
                _binaryDataSet = Convert.ToBoolean(value);
        }

        private string _currentFile;
        /// <summary>
        /// Returns the full path of the file read last, or null before any read.
        /// </summary>
        public override string GetField(string field) {
            if (field == GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT)
                return _currentFile;

            // return 0-length string
            return string.Empty;
        }

        #region ParsableTarget Members
        public override string WriteDataSet(string text, Transaction transaction) {
            string path = null;
            try {
                // When no file name can be generated, nothing is written and an empty string is
                // returned.
                path = this.GenerateFilePath(transaction, this.EvaluateFile, this.OverWrite);
            } catch (FileNameGenerationException) {
                return String.Empty;
            }

            // Check to see if file contents are the same first
            if (CheckContents && OverWrite && File.Exists(path)) {
                string contents = File.ReadAllText(path, System.Text.Encoding.GetEncoding(CharacterEncoding));
                if (text == contents) {
                    return string.Empty;
                }
            }

            if (CreateFolderOnWrite) {
                this.CreateFolder(path);
            }

            // The StreamWriter is opened without append, so an existing file is replaced; the byte
            // order mark is written only when configured.
            using (var writer = new StreamWriter(path, false, EncodingTools.GetEncoding(CharacterEncoding, this.WriteBOM))) {
                writer.Write(text);
            }

            return string.Empty;
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction) {
            string path = null;
            try {
                path = this.GenerateFilePath(transaction, this.EvaluateFile, this.OverWrite);
            } catch (FileNameGenerationException) {
                return new byte[0];
            }

            if (CreateFolderOnWrite) {
                this.CreateFolder(path);
            }

            // WriteAllBytes creates the file or replaces it; there is no content check on this
            // path.
            File.WriteAllBytes(path, data);

            return new byte[0];
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction) {
            throw new NotImplementedException();
        }
        #endregion ParsableTarget Members

        #region Transaction Members

        /// <summary>
        /// Transactions need no setup here; the transaction is passed on to path generation
        /// instead.
        /// </summary>
        public override void BeginTransaction() {
        }

        public override void Commit() {
        }
        #endregion

        /// <summary>
        /// Each of these flags is read from configuration on every access, so changes to the
        /// settings apply on the next call.
        /// </summary>
        private bool EvaluateFile {
            get { return this._controller.GetProperty<bool>(GlobalResources.XML_ATTR_EVALUATE_FILE_NAME); }
        }
        private bool OverWrite {
            get { return this._controller.GetProperty<bool>(GlobalResources.XML_ATTR_OVERWRITE_EXISTING_FILE); }
        }

        private bool CheckContents {
            get { return this._controller.GetProperty<bool>(GlobalResources.XML_ATTR_OVERWRTITE_SAMEFILE); }
        }

        private bool WriteBOM {
            get { return this._controller.GetProperty<bool>(GlobalResources.XML_ATTR_UNICODE_WRITE_BOM); }
        }

        private bool CreateFolderOnWrite {
            get { return this._controller.GetProperty<bool>("autocreatefolder"); }
        }

        private string GenerateFilePath(Transaction transaction, bool evalFile, bool overWrite) {
            return new TransactionalFile().GenerateFileName(FileName, evalFile, FilePath, overWrite, transaction);
        }

        /// <summary>
        /// Creates the parent directory of the target path, including any missing directories above
        /// it.
        /// </summary>
        private void CreateFolder(string filePath) {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        }
    }
}
