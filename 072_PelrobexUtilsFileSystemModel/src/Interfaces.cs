/*
 * Declares a lookup contract that returns a file system for an identifier string, an exception
 * that carries that identifier with its message, and shared string constants for setting names,
 * identifier prefixes and default values.
 */
using System;

namespace Pelrobex.Utils.FileSystem.Model
{
    [Serializable()]
    public class UnknownFileSystemException : InvalidOperationException
    {
        private readonly string _message;
        public string FileSystemId { get; }

        /// <summary>
        /// The message goes to the InvalidOperationException base so Message returns it, and
        /// FileSystemId keeps the identifier so a handler can tell which one failed.
        /// </summary>
        public UnknownFileSystemException(string fileSystemId, string message) : base(message)
        {
            FileSystemId = fileSystemId;
            _message = message;
        }
    }

    public static class FileSystemFactoryConstants
    {
        public const string FILESYSTEM_PROPERTY = "filesystem";
        public const string DEFAULT_FILESYSTEM_ID = "default";
        public const string DEFAULT_FILESYSTEM_DESCRIPTION = "Windows";
        public const string DEFAULT_CLOUD_CONNECTION_STRING_SETTING = "DefaultCloudConnectionString";
        public const string DEFAULT_CLOUD_CONTAINER_PREFIX_SETTING = "DefaultCloudContainerPrefix";
        public const string ADDIN_STORAGE_CONNECTION_STRING_SETTING = "AddinStorageConnectionString";
        public const string ADDIN_STORAGE_CONTAINER_SETTING = "AddinStorageContainer";
        public const string ADDIN_STORAGE_PATH_SETTING = "AddinStoragePath";
        /// <summary>
        /// The trailing colon is part of each prefix value, so a prefix comparison against an
        /// identifier must include it.
        /// </summary>
        public const string FTP_FILESYSTEM_ID_PREFIX = "ftp:";
        public const string IMAP_FILESYSTEM_ID_PREFIX = "imap:";
        public const string FOLDER_MARKER = ".imanfolder";
    }

    public interface IFileSystemFactory
    {
        /// <summary>
        /// The interface fixes no behaviour for an unknown, empty or null identifier; each
        /// implementation decides that.
        /// </summary>
        IFileSystem Get(string fileSystemId);
    }
}
