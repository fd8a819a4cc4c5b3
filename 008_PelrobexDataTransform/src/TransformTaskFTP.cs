/*
 * Runs one non-data FTP task chosen by the transform definition's options: download files that
 * match a filter, upload local files, delete matching remote files, or delete a remote folder. The
 * constructor builds a server controller from the configured system id through the injected
 * factory and connects at once, so the session is open before ProcessAsync runs. ProcessAsync
 * dispatches on the task type and disconnects in a finally block, so an instance serves one run.
 * Filters are expanded into patterns by TransformTaskListGenerator and then resolved, without
 * duplicates, against the local disk or the server's file listing.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FTP;
using System;
using System.Collections.Generic;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Data.Transform
{
    [TransformType(TransformType = TransformTypes.eTaskFTP)]
    class TransformTaskFTP : ITransformController, IDisposable
    {
        //SFTP
        private IFtpServerController _serverController;
        private readonly IFTPServerControllerFactory _ftpServerControllerFactory;
        private TransformDefinition _tfmDef;
        private TransactionFactory _tranFactory;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Captured by ProcessAsync so that the private task methods can check for cancellation
        /// before each file.
        /// </summary>
        private System.Threading.CancellationToken _cancellationToken;

        /// <summary>
        /// The definition comes from transactionFactory, and the server controller gets a trace
        /// created for this transform id. Connect runs here, so a connection failure surfaces from
        /// construction rather than from ProcessAsync.
        /// </summary>
        public TransformTaskFTP(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode, IFTPServerControllerFactory ftpServerControllerFactory, IFileSystem fileSystem)
        {
            this._tranFactory = transactionFactory;
            this._tfmDef = transactionFactory.TransformDefinition;
            this._ftpServerControllerFactory = ftpServerControllerFactory;
            this._fileSystem = fileSystem;
            string sysId = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_SYSID_OPT);
            this._serverController = this._ftpServerControllerFactory.CreateFtpServerController(sysId, auditController.CreateSlimTrace(_tfmDef.TransformId));
            this._serverController.Connect();
        }
        
        public System.Threading.Tasks.Task ProcessAsync(System.Threading.CancellationToken cancellationToken)
        {
            this._cancellationToken = cancellationToken;
            // A token that is already cancelled throws here, before the try, so in that case the
            // connection is closed only by Dispose.
            this._cancellationToken.ThrowIfCancellationRequested();
            try
            {
                // The task type option is read as an enum; a value outside the four cases does
                // nothing but still disconnects.
                switch (this._tfmDef.Options.GetProperty<eNonDataFTPTask>(GlobalResources.TASK_FTP_TASKTYPE_OPT))
                {
                    case eNonDataFTPTask.eFTPTaskDownload:
                        Download();
                        break;
                    case eNonDataFTPTask.eFTPTaskUpload:
                        Upload();
                        break;
                    case eNonDataFTPTask.eFTPTaskDeleteRemoteFile:
                        DeleteRemoteFile();
                        break;
                    case eNonDataFTPTask.eFTPTaskDeleteRemoteFolder:
                        DeleteRemoteFolder();
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // Runs whether the task finishes, throws or is cancelled between files, so the
                // session is closed after any run that passes the first cancellation check.
                this.Disconnect();
            }
            // All work above is synchronous, so the returned task is already complete.
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #region Private members

        private void Download()
        {
            string localDir = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_LOCALDIR_OPT);
            bool deleteRemoteFile = this._tfmDef.Options.GetProperty<bool>(GlobalResources.TASK_FTP_DELETEREMOTE_OPT);
            string remoteDir = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT);
            string fileFilter = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_REMOTEFILE_OPT);
            // Matching runs before the directory change; GenerateMatchingFiles moves to the remote
            // directory itself and restores the previous one afterwards.
            List<string> matchingRemoteFiles = GenerateMatchingFiles(false, remoteDir, fileFilter);
            // With an empty remote dir the server's current directory is left as it is before
            // downloading.
            if (!string.IsNullOrEmpty(remoteDir))
            {
                this._serverController.CurrentDirectory = remoteDir;
            }
            foreach (string matchingRemoteFile in matchingRemoteFiles)
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                // Each remote name becomes a local target through FileUtil.GenerateFileName under
                // the local directory, and the delete flag is passed on to DownloadFile unchanged.
                var generatedLocalFileName = FileUtil.GenerateFileName(this._fileSystem, localDir, matchingRemoteFile, true);
                this._serverController.DownloadFile(matchingRemoteFile, generatedLocalFileName, deleteRemoteFile);
            }
        }
        
        private void Upload()
        {
            // Passed as true to UploadFile for every file this task sends.
            const bool cleanLocalFolder = true;
            string localDir = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_LOCALDIR_OPT);
            string remoteDir = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT);
            string fileFilter = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_LOCALFILE_OPT);
            // Local matching reads the disk directly through System.IO, resolving each pattern
            // under localDir.
            List<string> matchingLocalFiles = GenerateMatchingFiles(true, localDir, fileFilter);
            // Unlike Download, the remote directory is set even when the option is empty.
            this._serverController.CurrentDirectory = remoteDir;
            foreach (string matchingLocalFile in matchingLocalFiles)
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                // The remote name is the local file name without its folder, e.g. "C:\out\a.csv"
                // is sent as "a.csv".
                this._serverController.UploadFile(matchingLocalFile, Path.GetFileName(matchingLocalFile), cleanLocalFolder);
            }
        }
        
        private void DeleteRemoteFile()
        {
            string remoteDir = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT);
            string fileFilter = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_REMOTEFILE_OPT);
            // The listing restores the starting directory, so the remote directory is set again
            // before the deletes.
            List<string> matchingRemoteFiles = GenerateMatchingFiles(false, remoteDir, fileFilter);
            this._serverController.CurrentDirectory = remoteDir;
            foreach (string matchingRemoteFile in matchingRemoteFiles)
            {
                this._cancellationToken.ThrowIfCancellationRequested();
                this._serverController.DeleteRemoteFile(matchingRemoteFile);
            }
        }
        
        private void DeleteRemoteFolder()
        {
            // The same option that Download reads as its delete-after-download flag is read here
            // as the recursive flag.
            bool recursive = this._tfmDef.Options.GetProperty<bool>(GlobalResources.TASK_FTP_DELETEREMOTE_OPT);
            string remoteDir = this._tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT);
            this._serverController.DeleteRemoteDirectory(remoteDir, recursive);
        }


        /// <summary>
        /// Expands fileName into one or more patterns and collects matches in first-seen order,
        /// dropping names already found by an earlier pattern. localFile chooses Directory.GetFiles
        /// under path; otherwise each pattern goes to the server's GetFileListing from path.
        /// </summary>
        private List<string> GenerateMatchingFiles(bool localFile, string path, string fileName)
        {
            var result = new List<string>();
            var nameGenerator = new TransformTaskListGenerator(fileName, this._tranFactory);
            List<string> fileNameList = nameGenerator.GenerateResultList();
            if (localFile)
            {
                foreach (string filePattern in fileNameList)
                {
                    foreach (string matchingFile in System.IO.Directory.GetFiles(path, filePattern))
                    {
                        // The Contains check is a linear scan of the list, so the cost grows with
                        // the square of the number of matches.
                        if (System.IO.File.Exists(matchingFile) && !result.Contains(matchingFile))
                        {
                            result.Add(matchingFile);
                        }
                    }
                }
            }
            else
            {
                // The session's current directory is saved and put back in finally, so a listing
                // that throws does not leave the session in path.
                string startPath = this._serverController.CurrentDirectory;
                try
                {
                    foreach (string filePattern in fileNameList)
                    {
                        // Set again before each pattern, inside the try whose finally restores
                        // startPath.
                        this._serverController.CurrentDirectory = path;
                        foreach (string remoteFile in this._serverController.GetFileListing(filePattern))
                        {
                            if (!result.Contains(remoteFile))
                            {
                                result.Add(remoteFile);
                            }
                        }
                    }
                }
                finally
                {
                    this._serverController.CurrentDirectory = startPath;
                }
            }

            return result;
        }
        /// <summary>
        /// Can run twice on one instance, once from ProcessAsync's finally and again from Dispose;
        /// the null check only skips it after Dispose has cleared the field.
        /// </summary>
        private void Disconnect()
        {
            if (this._serverController != null)
            {
                this._serverController.Disconnect();
            }
        }
        #endregion

        #region Implementation of IDisposable pattern

        /// <summary>
        /// The finalizer calls Dispose(false), which returns at once, so finalization never touches
        /// the server controller.
        /// </summary>
        ~TransformTaskFTP()
        {
            Dispose(false);
        }

        /// <summary>
        /// Implementation of Dispose pattern
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is not needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose disconnects; the finalizer path does nothing here.
            if (!disposing) return;
            Disconnect();
            // Clearing the field makes a later Disconnect call skip the controller.
            this._serverController = null;
        }

        #endregion
    }
}
