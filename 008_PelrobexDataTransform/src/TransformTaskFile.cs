/*
 * Runs one local file-system task picked from the transform definition's options: copy or move
 * matching files, delete matching files, delete or move a folder, or compress or uncompress
 * matching files. All file access goes through the injected IFileSystem. Source filters are
 * expanded by TransformTaskListGenerator into patterns; a pattern that is a valid rooted path is
 * used as is, any other is searched under the source path. Copy and move pair each matched file
 * with a destination expanded together with the filter, then build a unique target name,
 * optionally renamed from a template, and optionally create its folder. The cancellation token is
 * checked before each file.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Files;
using System;
using System.Collections.Generic;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Data.Transform
{

    [TransformType(TransformType = TransformTypes.eTaskFileSystem)]
    class TransformTaskFile : ITransformController
    {
        #region Instance variables

        private TransformTaskListGenerator _taskListGenerator;
        private TransformDefinition _tfmDef;
        private TransactionFactory _tranFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// The definition is taken from transactionFactory, and nothing else happens here; every
        /// option is read when ProcessAsync runs.
        /// </summary>
        public TransformTaskFile(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool testMode, IFileSystem fileSystem)
        {
            _tranFactory = transactionFactory;
            _tfmDef = transactionFactory.TransformDefinition;
            _fileSystem = fileSystem;
        }
        

        #endregion
        
        private readonly IFileSystem _fileSystem;
        private System.Threading.CancellationToken _cancellationToken;
        public System.Threading.Tasks.Task ProcessAsync(System.Threading.CancellationToken cancellationToken)
        {
            this._cancellationToken = cancellationToken;
            this._cancellationToken.ThrowIfCancellationRequested();
            // A task type outside the seven cases does nothing and still returns a completed task.
            switch (this._tfmDef.Options.GetProperty<eNonDataFileSystemTask>(GlobalResources.TASK_FILESYS_TASKTYPE_OPT))
            {
                case eNonDataFileSystemTask.eFileTaskCopyFile:
                    // Copy and move share ProcessFiles; the flag chooses File.Copy or File.Move
                    // for every file.
                    ProcessFiles(true);
                    break;
                case eNonDataFileSystemTask.eFileTaskDeleteFile:
                    DeleteFiles();
                    break;
                case eNonDataFileSystemTask.eFileTaskDeleteFolder:
                    DeleteFolder();
                    break;
                case eNonDataFileSystemTask.eFileTaskMoveFolder:
                    MoveFolder();
                    break;
                case eNonDataFileSystemTask.eFileTaskMoveFile:
                    ProcessFiles(false);
                    break;
                case eNonDataFileSystemTask.eFileTaskZipFile:
                    CompressesFile();
                    break;
                case eNonDataFileSystemTask.eFileTaskUnzipFile:
                    UncompressesFile();
                    break;
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #region Private members

        private void DeleteFiles()
        {
            // Matches the source path and filter; the Exists check skips a file that was removed
            // after the list was built.
            foreach (string matchingLocalFile in GenerateMatchingFiles(this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT), this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT)))
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                if (this._fileSystem.File.Exists(matchingLocalFile))
                {
                    this._fileSystem.File.Delete(matchingLocalFile);
                }
            }
        }
        
        private void DeleteFolder()
        {
            var folderPath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT);
            if (this._fileSystem.Directory.Exists(folderPath))
            {
                // Deletes the folder and all of its contents; a folder that does not exist is
                // skipped.
                this._fileSystem.Directory.Delete(folderPath, true);
            }
        }
        
        private void MoveFolder()
        {
            var srcPath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT);
            var destPath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT);
            // No existence checks are made, so Directory.Move decides what happens when the source
            // is missing or the destination already exists.
            this._fileSystem.Directory.Move(srcPath, destPath);
        }

        /// <summary>
        /// For each matched source and its resolved destination this builds a target path and then
        /// copies or moves the file. A destination filter acts as a name template: its name and
        /// extension tokens are replaced by the source's name and extension, e.g. for "data.csv"
        /// the name is "data" and the extension ".csv", because GetExtension keeps the dot.
        /// </summary>
        private void ProcessFiles(bool copyFiles)
        {
            string sourcePath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT);
            string sourceFileNameFilter = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT);
            string destPath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT);
            string destFileNameFilter = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT);
            bool autoCreateFilePath = this._tfmDef.Options.GetProperty<bool>(GlobalResources.TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT);
            // Get a list of matching local files and renaming filters
            foreach (var resolvedFilePath in GenerateMatchingFiles(sourcePath, sourceFileNameFilter, destPath))
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                // An empty destination filter keeps the source file name; a non-empty one renames
                // it through the template.
                if (!string.IsNullOrEmpty(destFileNameFilter))
                {
                    string fileName = this._fileSystem.Path.GetFileNameWithoutExtension(resolvedFilePath.Source);
                    string fileExt = this._fileSystem.Path.GetExtension(resolvedFilePath.Source);
                    // A template with neither token gives the same name for every file, so the
                    // only difference between targets comes from GenerateFileName.
                    string uniqueTargetFileName = destFileNameFilter.Replace(GlobalResources.TASK_FILESYS_FILENAME_REPLACEMENT, fileName).Replace(GlobalResources.TASK_FILESYS_FILEEXT_REPLACEMENT, fileExt);
                    // In this branch the result of GenerateFileName is used directly as the target
                    // path; the other branch joins it to the destination folder.
                    uniqueTargetFileName = FileUtil.GenerateFileName(_fileSystem, resolvedFilePath.Destination, uniqueTargetFileName, true);
                    if (autoCreateFilePath)
                    {
                        // CreateFolder creates only the parent directory of the target path, just
                        // before the copy or move.
                        this.CreateFolder(uniqueTargetFileName);
                    }
                    // This copy overwrites an existing target; the copy in the other branch passes
                    // no overwrite flag.
                    if (copyFiles)
                    {
                        // The source path is used as resolved by the list generator.
                        this._fileSystem.File.Copy(resolvedFilePath.Source, uniqueTargetFileName, true);
                    }
                    else
                    {
                        this._fileSystem.File.Move(resolvedFilePath.Source, uniqueTargetFileName);
                    }
                }
                else
                {
                    string fileSNameOnly = this._fileSystem.Path.GetFileName(resolvedFilePath.Source);
                    // The original file name goes through GenerateFileName under the destination
                    // and is then joined to that destination folder.
                    string uniqueTargetFileName = this._fileSystem.Path.Combine(resolvedFilePath.Destination, FileUtil.GenerateFileName(_fileSystem, resolvedFilePath.Destination, fileSNameOnly, true));
                    if (autoCreateFilePath)
                    {
                        this.CreateFolder(uniqueTargetFileName);
                    }
                    if (copyFiles)
                    {
                        // Called without the overwrite flag, so File.Copy throws if the target
                        // already exists.
                        this._fileSystem.File.Copy(resolvedFilePath.Source, uniqueTargetFileName);
                    }
                    else
                    {
                        this._fileSystem.File.Move(resolvedFilePath.Source, uniqueTargetFileName);
                    }
                }
            }
        }
        
        private void UncompressesFile()
        {
            // Each matched archive is passed to the compression implementation for the configured
            // type, together with the destination, a new name, the overwrite flag and the
            // password.
            string sourcePath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT);
            string destPath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT);
            // Decompress new name
            string newDecompressName = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT);
            // Passed unchanged with every archive.
            bool overWriteFiles = this._tfmDef.Options.GetProperty<bool>(GlobalResources.TASK_FILESYS_CMPRSS_OVERWRITE_OPT);
            // Zip file password
            string password = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT);
            // The stored password is decrypted only when the option is non-empty; an empty option
            // is passed on as it is.
            if (!string.IsNullOrEmpty(password))
            {
                password = Encryption.DecryptString(password, string.Empty);
            }
            // Create a compression factory need to string the string to a type TASK_FILESYS_CMPRSS_TYPE_OPT
            ICompression compression = CompressionFactory.CreateCompression(this._tfmDef.Options.GetProperty<CompressionFileType>(GlobalResources.TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT), this._fileSystem);
            // Get a list of matching local files
            foreach (string matchingLocalFile in GenerateMatchingFiles(sourcePath, this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT)))
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                // Only the archive's file name is passed here, because the source folder goes in
                // as a separate argument.
                compression.UncompressFile(sourcePath, this._fileSystem.Path.GetFileName(matchingLocalFile), destPath, newDecompressName, overWriteFiles, password);
            }
        }

        private void CompressesFile()
        {
            // Every matched file is passed to CompressFile with the same archive path, destPath
            // joined with the destination filter, together with the add flag and the password.
            string sourcePath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT);
            string destPath = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT);
            // Compress file name
            string newCmpFileName = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT);
            bool addFilesCmp = this._tfmDef.Options.GetProperty<bool>(GlobalResources.TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT);
            string password = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT);
            // Decrypted only when set, as in UncompressesFile.
            if (!string.IsNullOrEmpty(password))
            {
                password = Encryption.DecryptString(password, string.Empty);
            }
            // Create a compression factory need to string the string to a type TASK_FILESYS_CMPRSS_TYPE_OPT
            ICompression compression = CompressionFactory.CreateCompression(this._tfmDef.Options.GetProperty<CompressionFileType>(GlobalResources.TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT), this._fileSystem);
            // Get a list of matching local files
            foreach (string matchingLocalFile in GenerateMatchingFiles(sourcePath, this._tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT)))
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                // Unlike the uncompress path, the matched file's full path is passed here.
                compression.CompressFile(sourcePath, matchingLocalFile, this._fileSystem.Path.Combine(destPath, newCmpFileName), addFilesCmp, password);
            }
        }

        /// <summary>
        /// Collects existing local files for every pattern the generator expands fileName into, in
        /// first-seen order and without duplicates across patterns.
        /// </summary>
        private List<string> GenerateMatchingFiles(string path, string fileName)
        {
            var result = new List<string>();
            var nameGenerator = new TransformTaskListGenerator(fileName, this._tranFactory);
            List<string> fileNameList = nameGenerator.GenerateResultList();

            foreach (string filePattern in fileNameList)
            {
                // Use a fully qualified file path as is, otherwise do a pattern match
                string[] localFiles = FileUtil.FileNameIsValid(_fileSystem, filePattern, false) && _fileSystem.Path.IsPathRooted(filePattern) ? new[] { filePattern } : this._fileSystem.Directory.GetFiles(path, filePattern);
                // A valid rooted path is taken as a single candidate; any other pattern is
                // searched for in path by Directory.GetFiles.
                foreach (string localFile in localFiles)
                {
                    // Exists confirms that a literal rooted candidate is a real file, and Contains
                    // drops a file already found by an earlier pattern.
                    if (this._fileSystem.File.Exists(localFile) && !result.Contains(localFile))
                    {
                        result.Add(localFile);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Generates a list of matching file with the associated destinations
        /// </summary>
        /// <param name="srcPath">Soure path</param>
        /// <param name="srcFileName">Source file with or without file name filter</param>
        /// <param name="destPath">Destination path</param>
        /// <returns>A list of matching files with their associated destinations</returns>
        private List<ResolvedFilePath> GenerateMatchingFiles(string srcPath, string srcFileName, string destPath)
        {
            // The list holds one entry per source file, each paired with the destination of the
            // first entry that matched it.
            var result = new List<ResolvedFilePath>();
            // Process the src/dest fileName
            var nameGenerator = new TransformTaskListGenerator(srcFileName + " || " + destPath, this._tranFactory);
            // Filter and destination are joined with " || " so the generator expands them
            // together; each entry is split again at the first separator, e.g. "*.csv || D:\out"
            // gives the pattern "*.csv" and the destination "D:\out" after trimming.
            List<string> fileNameList = nameGenerator.GenerateResultList();
            foreach (string srcDestFileName in fileNameList)
            {
                //Split file into src/dest file names
                var separatorPos = srcDestFileName.IndexOf(" || ");
                // An entry without the separator makes IndexOf return -1, and Substring then
                // throws.
                var srcFilePath = srcDestFileName.Substring(0, separatorPos).TrimEnd();
                var dstFilePath = srcDestFileName.Substring(separatorPos + " || ".Length).TrimStart();

                // Check for fully qualified file path - if valid, add to list
                var filesToProcess = FileUtil.FileNameIsValid(_fileSystem, srcFilePath, false) && _fileSystem.Path.IsPathRooted(srcFilePath) ? new []{srcFilePath} : _fileSystem.Directory.GetFiles(srcPath, srcFilePath);
                foreach (var localFile in filesToProcess)
                {
                    // A source matched by a later entry keeps the destination of the entry that
                    // found it first.
                    if ( _fileSystem.File.Exists(localFile) && !result.Exists(i => i.Source == localFile) )
                    {
                        result.Add(new ResolvedFilePath {Source = localFile, Destination = dstFilePath});
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the directory part of a full target file path before the file is written there.
        /// </summary>
        private void CreateFolder(string filePath)
        {
            var onlyPath = this._fileSystem.Path.GetDirectoryName(filePath);
            this._fileSystem.Directory.CreateDirectory(onlyPath);
        }

        /// <summary>
        /// Pairs a matched source file with the destination folder resolved for it.
        /// </summary>
        class ResolvedFilePath
        {
            public string Source { get; set; }
            public string Destination { get; set; }
        }

        #endregion
    }
}
