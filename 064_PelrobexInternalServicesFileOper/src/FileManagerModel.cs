using System;
using System.Collections.Generic;

namespace Pelrobex.InternalServices.FileOperations
{
    /// <summary>
    /// A file manager request (action, path, names, the customData that carries the file system
    /// id) and, in responses, one file or folder.
    /// </summary>
    public class FileManagerDirectoryContent
    {
        public string Action { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public string NewName { get; set; }
        public string[] Names { get; set; }
        public string TargetPath { get; set; }
        public string SearchString { get; set; }
        public bool CaseSensitive { get; set; }
        public bool ShowHiddenItems { get; set; }
        public Dictionary<string, object> CustomData { get; set; }

        public long Size { get; set; }
        public bool IsFile { get; set; }
        public bool HasChild { get; set; }
        public string Type { get; set; }
        public string FilterPath { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }

    /// <summary>
    /// The answer to a file manager request: the current folder, its items, the details of the
    /// named items or an error, with what the file system lets the user do.
    /// </summary>
    public class FileManagerResponse
    {
        public FileManagerDirectoryContent Cwd { get; set; }
        public IEnumerable<FileManagerDirectoryContent> Files { get; set; }
        public FileDetail Details { get; set; }
        public ErrorDetails Error { get; set; }

        public string RootPath { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowUpload { get; set; }
        public bool AllowDownload { get; set; }
        public bool AllowParentNavigation { get; set; }
        public bool AllowCreate { get; set; }
        public bool AllowRename { get; set; }
        public bool AllowMoveCopy { get; set; }
    }

    public class ErrorDetails
    {
        public string Code { get; set; }
        public string Message { get; set; }
        /// <summary>The name that is already taken, when that is the error.</summary>
        public string FileExists { get; set; }
    }

    public class FileDetail
    {
        public string Name { get; set; }
        public string Size { get; set; }
        public string Type { get; set; }
        public string Created { get; set; }
        public string Modified { get; set; }
        public string Location { get; set; }
        public bool IsFile { get; set; }
        public bool MultipleFiles { get; set; }
    }

    public class FileSystemInitialPath
    {
        public string Path { get; set; }
    }
}
