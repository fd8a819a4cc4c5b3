using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.Chat.Tools.Tools
{
    /// <summary>
    /// Creates the local file systems a job can be pointed at.
    ///
    /// A local one is only a configured root folder, so nothing needs connecting to, which is why this is the simplest
    /// file system to set up. SFTP, FTP and IMF take credentials the model should never handle, so those need the UI.
    /// </summary>
    public class FileSystemTools
    {
        private readonly IEntityPersistenceFileSystemClient _client;

        public FileSystemTools(IEntityPersistenceFileSystemClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }

        /// <summary>
        /// One file system, projected as the setup listing projects it, so no credential is returned.
        /// </summary>
        public async Task<string> GetFileSystem(string fileSystemId)
        {
            if (string.IsNullOrWhiteSpace(fileSystemId))
            {
                return ToolError.Json("fileSystemId must be non-empty.");
            }

            try
            {
                FileSystemDto dto = await _client.GetAsync(fileSystemId.Trim());
                return dto is null
                    ? ToolError.Json($"File system '{fileSystemId.Trim()}' not found.")
                    : JsonSerializer.Serialize(SetupItemTools.ProjectFileSystem(dto));
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }

        /// <summary>
        /// Only Local file systems are created here. The id is trimmed before the policy checks,
        /// and the duplicate test is case-insensitive against existing ids.
        /// </summary>
        public async Task<string> CreateLocalFileSystem(string fileSystemId, string description, string path)
        {
            if (string.IsNullOrWhiteSpace(fileSystemId))
                return ToolError.Json("fileSystemId must be non-empty.");

            string id = fileSystemId.Trim();
            string? idError = SetupIdPolicy.Check(id, "fileSystemId") ?? SetupIdPolicy.CheckDescription(description);
            if (idError is not null)
                return idError;

            // FTP servers surface their file systems as fs:ftp:<ftpId>, so an `ftp:` id is refused here.
            if (id.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
                return ToolError.Json("Ids starting 'ftp:' are the file systems IMan derives from FTP servers. For an FTP or SFTP location use CreateFtpServer; it appears as file system 'ftp:<ftpId>'.");

            if (string.IsNullOrWhiteSpace(path))
                return ToolError.Json("path must be non-empty: the root folder, e.g. 'C:\\IMan\\Data' or a UNC share '\\\\server\\share'.");

            try
            {
                IReadOnlyList<FileSystemDto> existing = await _client.ListAsync();
                // The existence check prevents AddOrUpdate from silently overwriting an existing
                // file system. List-then-add is not atomic.
                if (existing.Any(f => string.Equals(f.Id, id, StringComparison.OrdinalIgnoreCase)))
                {
                    return ToolError.Json($"A file system '{id}' already exists. Change it with UpdateSetupItem('fileSystems', ...) or pick a new id.");
                }

                FileSystemDto stored = await _client.AddOrUpdateAsync(new FileSystemDto
                {
                    Id          = id,
                    Description = description ?? string.Empty,
                    Type        = FileSystemType.Local,
                    Config      = JsonSerializer.Serialize(new Dictionary<string, string> { ["path"] = path.Trim() }),
                });

                return JsonSerializer.Serialize(new
                {
                    fileSystemId = stored?.Id ?? id,
                    description = stored?.Description ?? description,
                    kind = "Local",
                    path = path.Trim(),
                    created = true,
                });
            }
            catch (Exception ex)
            {
                return ToolError.Json(ex.Message);
            }
        }
    }
}
