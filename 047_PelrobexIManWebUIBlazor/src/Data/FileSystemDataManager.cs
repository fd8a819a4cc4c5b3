using Fluxor;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the configured file systems (entityPersistence/FileSystem).
    /// </summary>
    public class FileSystemDataManager : NotifyingDataManager<FileSystemDto>
    {
        /// <summary>The id of the built-in local file system that the server lists beside the configured ones.</summary>
        public const string DEFAULT_FILE_SYSTEM_ID = "default";

        public FileSystemDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher)
            : base("FileSystem", httpClientFactory, dispatcher, SetupEntity.FileSystem)
        {
        }

        /// <summary>
        /// Only configured file systems are edited here: the built-in default and the FTP sites (which are set up
        /// as FTP entries) are not.
        /// </summary>
        protected static bool IsEditable(FileSystemDto fileSystem)
        {
            return fileSystem != null
                && !string.Equals(fileSystem.Id, DEFAULT_FILE_SYSTEM_ID, System.StringComparison.OrdinalIgnoreCase)
                && fileSystem.Type != FileSystemType.FTP;
        }

        protected override string IdOf(object record) => (record as FileSystemDto)?.Id;
    }
}
