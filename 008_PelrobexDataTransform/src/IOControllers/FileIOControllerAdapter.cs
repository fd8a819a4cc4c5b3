/*
 * Reads and writes whole files in one configured directory. Reading works from a snapshot of the
 * files that match the configured filter, taken by ResetController or lazily on the first fetch.
 * Each FetchNext call returns one complete file while _recordPos walks the snapshot, and GetField
 * then reports the path of the file just read. Writing asks the injected TransactionalFile for the
 * target name, optionally skips text writes whose content already matches, optionally creates the
 * folder, and writes the whole data set as one file. Configuration is read from the controller
 * properties on every access, and tracing happens only in design mode.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Globalisation;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.JobDefinition.RealFileSystem;
using Pelrobex.Utils.FileSystem;

namespace Pelrobex.Data.Transform.IOControllers
{
    [IOControllerType(IOControllerType.eFileController)]
    public class FileIOControllerAdapter : IOControllerAdapter
    {
        // IO Controller members
        private readonly TransactionalFile _transactionalFile;
        private readonly ITransformAuditController _auditController;

        // "Read" related members
        private IFileInfo[] _matchingFiles;

        /// <summary>
        /// Index in _matchingFiles of the next file to read.
        /// </summary>
        private int _recordPos;
        private bool _binaryDataSet;
        /// <summary>
        /// Full path of the file last opened by a fetch; null until the first fetch.
        /// </summary>
        private string _currentFile;
        private readonly IFileSystem _fileSystem;

        // Constructor
        public FileIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller,
            TransactionalFile transactionalFile, ITransformAuditController auditController,
            IFileSystem fileSystem)
            : base(tfmDef, controller, auditController)
        {
            _transactionalFile = transactionalFile;
            _auditController = auditController;
            _fileSystem = fileSystem;
        }

        // IO Controller properties
        private string FilePath
        {
            // The directory that files are read from and written into.
            get { return _controller.GetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC); }
        }

        private string FileName
        {
            // Used as the search pattern for reading and as the name template passed to
            // TransactionalFile for writing.
            get { return _controller.GetProperty(GlobalResources.XML_ATTR_FILE_FILTER); }
        }

        public override List<string> ControllerFields
        {
            get
            {
                // The only field is the path of the current input file, which GetField returns.
                return new List<string> { GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT };
            }
        }

        public override string CharacterEncoding
        {
            get { return _controller.GetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD); }
            set { base.CharacterEncoding = value; }
        }

        public override bool EOF
        {
            // A null snapshot, before the first reset, counts as end of data. GetUpperBound(0) is
            // Length - 1, so with three files EOF becomes true once _recordPos reaches 3; an empty
            // match list has upper bound -1, so EOF is true at once.
            get { return _matchingFiles == null || _recordPos > _matchingFiles.GetUpperBound(0); }
        }

        // "Read" are "Write" related public methods
        public override bool IsValidController()
        {
            var filePath = FilePath;
            var fileName = FileName;

            // Empty directory or filter settings make the controller invalid without touching the
            // file system.
            if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(fileName))
            {
                if (!_fileSystem.Directory.Exists(filePath))
                {
                    //There is actually no file path, throw invalid path exception
                    throw new FileNotFoundException(
                        string.Format(GlobalResources.TFM_DEF_READ_INITIATOR_INVALID_FILE_PATH, filePath));
                }

                //Path exists, does the file exist?
                IFileInfo[] matchingFiles = GetMatchingFiles();
                if (matchingFiles.Length != 0)
                {
                    // Opening the first match read-only proves it is readable, and the shared mode
                    // lets other writers keep it open; the handle is released at once. If the open
                    // fails, the exception propagates.
                    using (
                        _fileSystem.File.Open(matchingFiles[0].FullName, FileMode.Open, FileAccess.Read,
                            FileShare.ReadWrite))
                    {
                        return true;
                    }
                }
            }
            // No matching file gives false rather than an exception.
            return false;
        }

        public override void ResetController(Transaction transaction)
        {
            // Takes a fresh snapshot, so files added later are not seen until the next reset; the
            // transaction is not used.
            _matchingFiles = GetMatchingFiles();
            _recordPos = 0;
        }

        public override byte[] FetchNextBinaryData()
        {
            FileSystemStream fs = null;
            try
            {
                // Each fetch revalidates the settings, checks the directory and opens the first
                // match again; if the controller is not valid, the fetch returns null.
                if (IsValidController())
                {
                    //If _matchingFiles is undefined, call ResetController
                    if (_matchingFiles == null)
                    {
                        ResetController(null);
                    }
                    try
                    {
                        // Indexing beyond the snapshot throws here; EOF reports that state
                        // beforehand.
                        fs = _matchingFiles[_recordPos].Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        _currentFile = _matchingFiles[_recordPos].FullName;
                        if (_auditController.DesignMode)
                        {
                            WriteTrace("Reading file: " + _currentFile);
                        }
                        // The position advances only after a successful open.
                        _recordPos++;
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        // A file removed since the snapshot is skipped: the position still
                        // advances and the fetch yields null.
                        _recordPos++;
                        return null;
                    }

                    long length = fs.Length;
                    var contents = new byte[length];
                    int offset = 0;
                    // Read can return fewer bytes than requested, so it loops until the buffer is
                    // full. A return of 0 ends the loop early if the file has shrunk, leaving the
                    // rest of the array as zeros.
                    while (offset < length)
                    {
                        int read = fs.Read(contents, offset, (int)length - offset);
                        if (read == 0)
                        {
                            break;
                        }
                        offset += read;
                    }

                    return contents;
                }
                return null;
            }
            finally
            {
                // The stream is closed on every path, including the early null returns.
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
        }

        public override string FetchNextTextData()
        {
            string encoding = CharacterEncoding;
            if (string.IsNullOrEmpty(encoding))
            {
                throw new MissingConfigException(GlobalResources.XML_ATTR_ENCODING_METHOD, _tfmDef.TransformId);
            }

            byte[] binary = FetchNextBinaryData();
            // In design mode the decoded text is also traced before it is returned.
            if (_auditController.DesignMode)
            {
                var output = EncodingTools.DecodeString(binary, encoding);
                WriteTrace("File content:");
                WriteTrace(output);
                return output;
            }
            return EncodingTools.DecodeString(binary, encoding);
        }

        internal IFileInfo[] GetMatchingFiles()
        {
            // FileName is applied as a search pattern, so wildcards can match several files; only
            // the top directory is searched.
            return _fileSystem.DirectoryInfo.New(FilePath).GetFiles(FileName);
        }

        public override void SetOption(string option, object value)
        {
            // Other options are ignored.
            if (option == GlobalResources.XML_FILE_IO_BINARY_DATASET_OPTION)
            {
                _binaryDataSet = Convert.ToBoolean(value);
            }
        }

        public override string GetField(string field)
        {
            if (field == GlobalResources.TFM_READ_INPUT_FILE_REPLACEMENT)
            {
                // Null until a fetch has opened a file.
                return _currentFile;
            }
            return string.Empty;
        }

        public override string WriteDataSet(string text, Transaction transaction)
        {
            string actualFilepath = null;

            try
            {
                // TransactionalFile decides the final path from the name template, the evaluation
                // flag, the directory, the overwrite flag and the transaction.
                actualFilepath = GenerateFilePath(transaction, EvaluateFile, OverWrite);
            }
            catch (FileNameGenerationException)
            {
                // If no name can be generated, the write is skipped and an empty string is
                // returned.
                return string.Empty;
            }

            //if the OverwriteSameFileData property is true, check file contents match, if so don't write out file data
            if (CheckContents && OverWrite && _fileSystem.File.Exists(actualFilepath))
            {
                // The existing text is decoded and compared exactly, so any difference, including
                // line endings, causes a rewrite.
                string existingContents = _fileSystem.File.ReadAllText(actualFilepath,
                    System.Text.Encoding.GetEncoding(CharacterEncoding));
                if (text == existingContents)
                {
                    //if the data being written to the file is the same as that already there, return empty list
                    return string.Empty;
                }
            }
            if (CreateFolderOnWrite)
            {
                CreateFolder(actualFilepath);
            }

            // FileMode.Create creates the file or truncates an existing one.
            using (var fs = _fileSystem.FileStream.New(actualFilepath, FileMode.Create))
            {
                if (_auditController.DesignMode)
                {
                    WriteTrace("Writing File : " + actualFilepath);
                    WriteTrace("Content");
                    WriteTrace(text);
                }

                // The encoding comes from EncodingTools with the BOM setting applied; disposing
                // the writer flushes it and closes the underlying stream.
                using (var tw = new StreamWriter(fs, EncodingTools.GetEncoding(CharacterEncoding, WriteBOM)))
                {
                    tw.Write(text);
                }
            }

            // Always returns an empty string; the written file is the only result.
            return string.Empty;
        }

        public override byte[] WriteDataSet(byte[] data, Transaction transaction)
        {
            string actualFilepath = null;

            try
            {
                actualFilepath = GenerateFilePath(transaction, EvaluateFile, OverWrite);
            }
            catch (FileNameGenerationException)
            {
                return new byte[0];
            }

            if (CreateFolderOnWrite)
            {
                CreateFolder(actualFilepath);
            }

            // Binary writes have no same-content check, and WriteAllBytes replaces any existing
            // file.
            _fileSystem.File.WriteAllBytes(actualFilepath, data);
            return new byte[0];
        }

        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Nothing is prepared here; each write passes its own transaction to TransactionalFile.
        /// </summary>
        public override void BeginTransaction()
        {
            
        }

        public override void Commit()
        {
            
        }

        /// <summary>
        /// File sources offer no monitoring, and the Monitor property throws.
        /// </summary>
        public override bool SupportsMonitor { get => false; }

        public override bool Monitor
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        private bool EvaluateFile
        {
            get { return _controller.GetProperty<bool>(GlobalResources.XML_ATTR_EVALUATE_FILE_NAME); }
        }

        private bool OverWrite
        {
            get { return _controller.GetProperty<bool>(GlobalResources.XML_ATTR_OVERWRITE_EXISTING_FILE); }
        }

        private bool CheckContents
        {
            get { return _controller.GetProperty<bool>(GlobalResources.XML_ATTR_OVERWRTITE_SAMEFILE); }
        }

        private bool WriteBOM
        {
            get { return _controller.GetProperty<bool>(GlobalResources.XML_ATTR_UNICODE_WRITE_BOM); }
        }

        private bool CreateFolderOnWrite
        {
            // Read from a literal property key.
            get { return _controller.GetProperty<bool>("autocreatefolder"); }
        }

        private string GenerateFilePath(Transaction transaction, bool evalFile, bool overWrite)
        {
            return _transactionalFile.GenerateFileName(FileName, evalFile, FilePath, overWrite, transaction);
        }

        private void CreateFolder(string filePath)
        {
            // The folder is taken from the generated file path. CreateDirectory also creates any
            // missing parent folders and does nothing if the folder already exists.
            var directoryPath = _fileSystem.Path.GetDirectoryName(filePath);
            if (_auditController.DesignMode)
            {
                _auditController.WriteTrace(_tfmDef.TransformId, Log.TraceType.PlainText, Log.TraceLevel.Trace,
                    nameof(FileIOControllerAdapter),
                    "Create Directory : " + directoryPath);
            }

            _fileSystem.Directory.CreateDirectory(directoryPath);
        }

        private void WriteTrace(string text)
        {
            // Writes a plain-text trace at trace level, tagged with this class's name and the
            // transform id.
            _auditController.WriteTrace(_tfmDef.TransformId, Log.TraceType.PlainText, Log.TraceLevel.Trace,
                nameof(FileIOControllerAdapter),
                text);
        }
    }
}
