/*
 * Serves a web API for a browser file manager over pluggable file systems. One POST endpoint
 * handles the directory-level actions and picks its handler from the request's action name: read,
 * search, details, create, rename, move, copy and delete. Separate endpoints handle upload,
 * download, inline opening and the initial path. Each request resolves an IFileSystem through the
 * factory from a fileSystemId, then maps the client's slash-separated virtual path onto that
 * system's root with ResolveTargetPath. Before storage is touched, PathRefusal keeps each resolved
 * path inside the root and outside the filter's excluded paths. The action endpoint returns
 * failures inside the response's error object, while the other endpoints use HTTP status codes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Microsoft.AspNetCore.StaticFiles;
using Pelrobex.InternalServices.FileOperations.Security;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.AuthPermissions.BaseCode.PermissionsCode;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.FileSystem.Model;
using System.Security.Claims;

namespace Pelrobex.InternalServices.FileOperations.Controllers
{
    /// <summary>
    /// The [controller] token takes the class name without its Controller suffix, so every route
    /// below sits under entity-api/FileSystemOps.
    /// </summary>
    [Route("entity-api/[controller]")]
    [ApiController]
    public class FileSystemOpsController : ControllerBase
    {

        /// <summary>
        /// Create the FileManager controller instance.
        /// </summary>
        /// <param name="configurationServices">Configuration and permissions source, injected via ASP.NET DI.</param>
        /// <param name="fileSystemFactory">Resolver that turns a <c>fileSystemId</c> from the Syncfusion <c>customData</c> payload into a concrete <see cref="IFileSystem"/>. Injected via ASP.NET DI.</param>
        /// <param name="pathFilter">Path filter consulted before any read is allowed; injected via ASP.NET DI.</param>
        /// <param name="logger">Optional logger; when null, failures are not logged.</param>
        public FileSystemOpsController(
            ConfigurationServices configurationServices,
            IFileSystemFactory fileSystemFactory,
            IFileExplorerPathFilter pathFilter,
            ILogger<FileSystemOpsController> logger = null)
        {
            // The collaborators are stored as given. The logger may stay null, which is why every
            // log call below uses the null-conditional operator.
            _configurationServices = configurationServices;
            _fileSystemFactory = fileSystemFactory;
            _pathFilter = pathFilter;
            _logger = logger;
        }
        #region Private Fields

        /// <summary>
        /// Supplies the feature switches for upload, download, delete and parent navigation, read
        /// afresh from ConfigurationProvider on each request.
        /// </summary>
        private readonly ConfigurationServices _configurationServices;
        /// <summary>
        /// Each handler resolves its own file system through this factory. Write actions that come
        /// through FileOperations resolve it one extra time first, for the read-only check.
        /// </summary>
        private readonly IFileSystemFactory _fileSystemFactory;
        /// <summary>
        /// Consulted through PathRefusal for every resolved path, and directly while listing and
        /// searching so that excluded entries are left out of results.
        /// </summary>
        private readonly IFileExplorerPathFilter _pathFilter;
        private readonly ILogger<FileSystemOpsController> _logger;

        /// <summary>
        /// The client's action field is compared case-insensitively with these names, so "Read" and
        /// "read" reach the same handler.
        /// </summary>
        private const string ACTION_READ = "read";
        private const string ACTION_MOVE = "move";
        private const string ACTION_COPY = "copy";
        private const string ACTION_DELETE = "delete";
        private const string ACTION_DETAILS = "details";
        private const string ACTION_CREATE = "create";
        private const string ACTION_RENAME = "rename";
        private const string ACTION_SEARCH = "search";
        /// <summary>
        /// Wildcard used when the client sends no search text, so a blank search lists the whole
        /// subtree, up to the result limit.
        /// </summary>
        private const string SEARCH_PATTERN_ALL = "*";
        /// <summary>
        /// Caps the combined count of folders and files in one search response. Folders are
        /// enumerated first, so they can fill the cap on their own.
        /// </summary>
        private const int SEARCH_RESULT_LIMIT = 500;
        /// <summary>
        /// Virtual path of the root as the client sees it. InitialPath also falls back to it when a
        /// file system sets no initial path.
        /// </summary>
        private const string ROOT_PATH = "/";
        /// <summary>
        /// Display name for a directory whose own name is empty. ResolveTargetPath also strips it
        /// as a leading segment when the root path has no last segment.
        /// </summary>
        private const string SYNTHETIC_ROOT_NAME = "Root";
        private const string ZIP_CONTENT_TYPE = "application/zip";
        private const string OCTET_STREAM_CONTENT_TYPE = "application/octet-stream";
        private const string ZIP_EXTENSION = ".zip";
        /// <summary>
        /// Base name of the archive when more than one item is downloaded, which gives files.zip.
        /// </summary>
        private const string MULTIPLE_FILES_ZIP_NAME = "files";
        private const string DETAIL_TYPE_MULTIPLE = "Multiple Types";
        private const string DETAIL_LOCATION_MULTIPLE = "Various locations";
        /// <summary>
        /// Sortable timestamp with no zone or offset, written by FormatDetailDate.
        /// </summary>
        private const string DETAIL_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// Both messages come from PathRefusal: the first for paths outside the root, the second
        /// for paths the filter excludes.
        /// </summary>
        private const string PATH_OUTSIDE_ROOT_MESSAGE = "Path is outside the allowed root.";
        private const string PATH_NOT_ACCESSIBLE_MESSAGE = "Path is not accessible.";
        private const string READ_ONLY_MESSAGE = "This file system is read only.";

        // Syncfusion FileManager error codes
        // 417 — Action is not supported.
        // 400 — Bad request (e.g. file already exists).
        // 401 — Access denied (also used for missing permissions).
        // 500 — Any internal server error.
        private const string ERROR_CODE_NOT_SUPPORTED = "417";
        /// <summary>
        /// Codes travel as strings in error.code. BAD_REQUEST and FILE_EXISTS share "400", so a
        /// name collision is told apart by the error's FileExists field, not by its code.
        /// </summary>
        private const string ERROR_CODE_BAD_REQUEST = "400";
        private const string ERROR_CODE_INTERNAL = "500";
        private const string ERROR_CODE_FILE_EXISTS = "400";
        private const string ERROR_CODE_ACCESS_DENIED = "401";

        /// <summary>
        /// Resolves a content type from a file name using the
        /// framework-provided
        /// <see cref="FileExtensionContentTypeProvider"/>
        /// so the response carries a real MIME type.
        /// Falls back to
        /// <see cref="OCTET_STREAM_CONTENT_TYPE"/> when
        /// the extension is not recognised.
        /// </summary>
        private string ResolveContentType(string fileName)
        {
            string contentType;
            // The provider maps by extension: "report.pdf" gives application/pdf, while a name
            // with an unknown or missing extension falls back to application/octet-stream.
            if (!_contentTypeProvider.TryGetContentType(fileName, out contentType))
            {
                return OCTET_STREAM_CONTENT_TYPE;
            }

            return contentType;
        }

        /// <summary>
        /// Static, so one extension table is shared by every controller instance instead of being
        /// rebuilt per request.
        /// </summary>
        private static readonly FileExtensionContentTypeProvider _contentTypeProvider = new FileExtensionContentTypeProvider();


        #endregion

        /// <summary>
        /// Build a zip archive containing the named
        /// items from the <paramref name="sourceDir"/>
        /// and return it as a download.  Recursive for
        /// folders; preserves the relative path of each
        /// file under its containing folder.
        /// </summary>
        /// <param name="sourceDir">Absolute path of the directory containing the items.</param>
        /// <param name="names">Names of the items to include, relative to <paramref name="sourceDir"/>.</param>
        private IActionResult BuildZipResponse(IFileSystem fileSystem, string sourceDir, string[] names)
        {
            // The whole archive is assembled in this memory stream before anything is sent, so
            // memory use grows with the total size of the selected items.
            var stream = new MemoryStream();
            // Disposing the archive at the end of the using block writes the zip's central
            // directory. leaveOpen keeps the memory stream usable afterwards so it can be rewound
            // and returned.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true))
            {
                foreach (var name in names)
                {
                    // Empty names are skipped. A name that is neither a file nor a folder is also
                    // passed over without error, so the archive can come out with no entries.
                    if (string.IsNullOrEmpty(name))
                        continue;

                    var itemPath = fileSystem.Path.Combine(sourceDir, name);
                    if (fileSystem.File.Exists(itemPath))
                    {
                        AddFileToZip(fileSystem, archive, itemPath, name);
                    }
                    else if (fileSystem.Directory.Exists(itemPath))
                    {
                        AddDirectoryToZip(fileSystem, archive, itemPath, name);
                    }
                }
            }

            // Rewinding is required because writing left the position at the end; without it the
            // response body would be empty. The File result takes over the stream and disposes it
            // after sending.
            stream.Position = 0;
            // A single folder named "photos" gives photos.zip, and two or more items give
            // files.zip. The single-file case never reaches here, because Download returns the raw
            // file instead.
            var zipName = (names.Length == 1 ? names[0] : MULTIPLE_FILES_ZIP_NAME) + ZIP_EXTENSION;
            return File(stream, ZIP_CONTENT_TYPE, zipName);
        }

        private void AddFileToZip(
            IFileSystem fileSystem,
            ZipArchive archive,
            string filePath,
            string entryName)
        {
            // The entry name carries the item's path inside the archive, so slashes in it become
            // folders when the zip is extracted.
            var entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
            using (var entryStream = entry.Open())
            using (var fileStream = fileSystem.File.OpenRead(filePath))
            {
                // Copies the whole file into the compressed entry. Both streams are disposed
                // before the next entry is created, which ZipArchive in Create mode needs.
                fileStream.CopyTo(entryStream);
            }
        }

        private void AddDirectoryToZip(
            IFileSystem fileSystem,
            ZipArchive archive,
            string dirPath,
            string entryPrefix)
        {
            // Enumerates every file in the tree. Empty subfolders produce no entries, so they do
            // not appear in the archive.
            foreach (var file in fileSystem.Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories))
            {
                // Turns the absolute path into one relative to the folder. For dirPath "/d/pics"
                // and file "/d/pics/sub/a.jpg" the relative part is "sub/a.jpg", and the entry
                // becomes "pics/sub/a.jpg" with forward slashes as zip expects.
                var relative = file.Substring(dirPath.Length).TrimStart(Path.DirectorySeparatorChar);
                var entryName = entryPrefix + "/" + relative.Replace(Path.DirectorySeparatorChar, '/');
                AddFileToZip(fileSystem, archive, file, entryName);
            }
        }

        /// <summary>
        /// Read the <c>fileSystemId</c> entry from the request's <c>customData</c>, else from the address
        /// (the explorer names it there, <c>?fileSystemId=</c>, as it does for Open), or null when it is absent.
        /// </summary>
        private string GetFileSystemId(FileManagerDirectoryContent args)
        {
            object fileSystemId;
            // customData takes priority, and the query string is consulted only when the payload
            // is missing or lacks the key.
            if (args?.CustomData == null || !args.CustomData.TryGetValue("fileSystemId", out fileSystemId))
            {
                // Request is null only when the controller runs without an HTTP context, and then
                // null is returned.
                return Request?.Query["fileSystemId"].FirstOrDefault();
            }

            // A key that is present but holds null yields null and does not fall back to the query
            // string.
            if (fileSystemId == null)
            {
                return null;
            }

            return fileSystemId.ToString();
        }

        /// <summary>
        /// Single entry point for the file manager's JSON actions. Every outcome, including
        /// failures, returns a FileManagerResponse, with failures in its Error field.
        /// </summary>
        [HttpPost("FileOperations")]
        [HasPermission(AuthPPermissions.FileExplorerView)]
        public FileManagerResponse FileOperations([FromBody] FileManagerDirectoryContent args)
        {
            // A missing or unparseable body binds to null and gets a 400 error response, not an
            // exception.
            if (args == null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, "Request body was empty.");
            }

            // A null action becomes empty, matches no handler and ends in the 417 "not supported"
            // response.
            var action = args.Action ?? string.Empty;
            // Read once here and passed to the handlers that consult feature switches: read,
            // delete and search.
            var configProvider = _configurationServices.ConfigurationProvider;

            // Permission gates per write action.  Move and
            // copy both mutate the destination directory so
            // they share the edit permission.
            var needsItemEditor = string.Equals(action, ACTION_MOVE, StringComparison.OrdinalIgnoreCase) ||
                                   string.Equals(action, ACTION_COPY, StringComparison.OrdinalIgnoreCase);
            // The permission gates run before the try block and before any file system is
            // resolved, so a caller without rights gets the 401 code even for an unknown
            // fileSystemId. Create and rename share the edit permission with move and copy, delete
            // has its own, and read, details and search need only the class-level view permission.
            if (needsItemEditor && !PermissionChecks.HasPermission(User, AuthPPermissions.FileExplorerEdit))
            {
                return ErrorResponse(ERROR_CODE_ACCESS_DENIED, "You do not have permission to move or copy items.");
            }

            if (string.Equals(action, ACTION_DELETE, StringComparison.OrdinalIgnoreCase) &&
                !PermissionChecks.HasPermission(User, AuthPPermissions.FileExplorerDelete))
            {
                return ErrorResponse(ERROR_CODE_ACCESS_DENIED, "You do not have permission to delete items.");
            }

            if (string.Equals(action, ACTION_CREATE, StringComparison.OrdinalIgnoreCase) &&
                !PermissionChecks.HasPermission(User, AuthPPermissions.FileExplorerEdit))
            {
                return ErrorResponse(ERROR_CODE_ACCESS_DENIED, "You do not have permission to create folders.");
            }

            if (string.Equals(action, ACTION_RENAME, StringComparison.OrdinalIgnoreCase) &&
                !PermissionChecks.HasPermission(User, AuthPPermissions.FileExplorerEdit))
            {
                return ErrorResponse(ERROR_CODE_ACCESS_DENIED, "You do not have permission to rename items.");
            }

            try
            {
                // The read-only check comes before dispatch, so no write handler runs against a
                // read-only file system. Read, details and search are not write actions and still
                // work there.
                if (IsWriteAction(action))
                {
                    // If the factory throws InvalidOperationException for this id, the catch below
                    // turns it into a 400 error response.
                    var earlyFileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
                    if (earlyFileSystem.IsReadOnly)
                    {
                        return ErrorResponse(ERROR_CODE_ACCESS_DENIED, READ_ONLY_MESSAGE);
                    }
                }
                // The action names are all distinct, so the order of these comparisons does not
                // change which handler runs.
                if (string.Equals(action, ACTION_READ, StringComparison.OrdinalIgnoreCase))
                {
                    return ReadDirectory(args, configProvider);
                }

                if (string.Equals(action, ACTION_MOVE, StringComparison.OrdinalIgnoreCase))
                {
                    return TransferItems(args, isMove: true);
                }

                if (string.Equals(action, ACTION_COPY, StringComparison.OrdinalIgnoreCase))
                {
                    return TransferItems(args, isMove: false);
                }

                if (string.Equals(action, ACTION_DELETE, StringComparison.OrdinalIgnoreCase))
                {
                    return DeleteItems(args, configProvider);
                }

                if (string.Equals(action, ACTION_DETAILS, StringComparison.OrdinalIgnoreCase))
                {
                    return GetDetails(args);
                }

                if (string.Equals(action, ACTION_CREATE, StringComparison.OrdinalIgnoreCase))
                {
                    return CreateFolder(args);
                }

                if (string.Equals(action, ACTION_RENAME, StringComparison.OrdinalIgnoreCase))
                {
                    return Rename(args);
                }

                if (string.Equals(action, ACTION_SEARCH, StringComparison.OrdinalIgnoreCase))
                {
                    return SearchDirectory(args, configProvider);
                }

                // Reached for any action name not listed above, including an empty one.
                return ErrorResponse(ERROR_CODE_NOT_SUPPORTED, $"Action '{args.Action}' is not supported in this build.");
            }
            catch (DirectoryNotFoundException notFoundEx)
            {
                // Not-found, access and invalid-operation failures are all reported with code
                // "400" and the exception's own message. Only unexpected exceptions are logged and
                // reported as "500".
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, notFoundEx.Message);
            }
            catch (FileNotFoundException fileNotFoundEx)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, fileNotFoundEx.Message);
            }
            catch (UnauthorizedAccessException accessEx)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, accessEx.Message);
            }
            catch (InvalidOperationException invalidOpEx)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, invalidOpEx.Message);
            }
            catch (Exception ex)
            {
                // Logs the action, the raw virtual path and the file system id. The id is read
                // again from the request because the handler's resolved file system is out of
                // scope here.
                _logger?.LogError(ex, "FileOperations '{Action}' failed for path '{Path}' on file system '{FileSystemId}'.",
                    args.Action, args.Path, GetFileSystemId(args));
                return ErrorResponse(ERROR_CODE_INTERNAL, ex.Message);
            }
        }

        /// <summary>
        /// These five are the actions that change storage. FileOperations uses this list to refuse
        /// them on read-only file systems before dispatch.
        /// </summary>
        private static bool IsWriteAction(string action)
        {
            return string.Equals(action, ACTION_CREATE, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(action, ACTION_RENAME, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(action, ACTION_MOVE, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(action, ACTION_COPY, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(action, ACTION_DELETE, StringComparison.OrdinalIgnoreCase);
        }

        [HttpPost("Upload")]
        [HasPermission(AuthPPermissions.FileExplorerEdit)]
        public IActionResult Upload([FromForm] string path, [FromForm] IList<IFormFile> uploadFiles, [FromForm] string fileSystemId)
        {
            // An empty or missing file list is rejected before any configuration or file system
            // lookup.
            if (uploadFiles == null || uploadFiles.Count == 0)
            {
                return BadRequest("No files provided.");
            }

            try
            {
                var configProvider = _configurationServices.ConfigurationProvider;
                // The upload switch is checked before the file system is resolved, so a disabled
                // upload returns 403 whatever the id.
                if (!configProvider.IsFileExplorerUploadEnabled)
                {
                    return StatusCode(403, "Upload is not enabled.");
                }

                // The explorer names the file system in its upload address (?fileSystemId=) when the form does not.
                var fileSystem = _fileSystemFactory.Get(fileSystemId ?? Request?.Query["fileSystemId"].FirstOrDefault());
                // Read-only file systems refuse uploads with 403, unlike FileOperations, which
                // reports the same condition as error code "401" inside a 200 response.
                if (fileSystem.IsReadOnly)
                {
                    return StatusCode(403, READ_ONLY_MESSAGE);
                }

                var rootPath = ResolveRootPath(fileSystem);
                var targetDir = ResolveTargetPath(fileSystem, rootPath, path);

                // The target folder is checked for containment before its existence, so a path
                // outside the root is reported as refused rather than as missing.
                var refusal = PathRefusal(fileSystem, rootPath, targetDir);
                if (refusal != null)
                {
                    return BadRequest(refusal);
                }
                if (!fileSystem.Directory.Exists(targetDir))
                {
                    return BadRequest($"Destination directory does not exist: {path}");
                }

                // Files are written one by one as they are reached. A refusal or collision partway
                // through returns at once, and the files already written stay in place.
                foreach (var formFile in uploadFiles)
                {
                    // Null or zero-length form files are skipped, so an empty file is never
                    // created on the target.
                    if (formFile == null || formFile.Length == 0)
                    {
                        continue;
                    }

                    // Only the last segment of the client's file name is kept, so "a/b/c.txt" is
                    // stored as "c.txt" directly in the target folder.
                    var safeName = Path.GetFileName(formFile.FileName);
                    var destPath = fileSystem.Path.Combine(targetDir, safeName);

                    // The combined path is checked again because the filter can exclude particular
                    // file names inside an allowed folder.
                    refusal = PathRefusal(fileSystem, rootPath, destPath);
                    if (refusal != null)
                    {
                        return BadRequest(refusal);
                    }
                    // Existing files are never overwritten. The first collision answers 409 and
                    // stops the remaining uploads.
                    if (fileSystem.File.Exists(destPath))
                    {
                        return StatusCode(409, $"File already exists: {safeName}");
                    }

                    // The using declaration disposes the new file at the end of each loop pass,
                    // closing it before the next file is handled.
                    using var stream = fileSystem.File.Create(destPath);
                    formFile.CopyTo(stream);
                }

                // Success returns 200 with no body.
                return Ok();
            }
            catch (InvalidOperationException invalidEx)
            {
                // InvalidOperationException becomes 400 with its message, and any other exception
                // becomes 500 with its message.
                return BadRequest(invalidEx.Message);
            }
            catch (Exception ex)
            {
                return StatusCode((int)System.Net.HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost("Download")]
        [HasPermission(AuthPPermissions.FileExplorerView)]
        public IActionResult Download([FromForm] string downloadInput)
        {
            // downloadInput is a JSON string sent as a form field, holding the same shape the
            // action endpoint receives in its body.
            if (string.IsNullOrEmpty(downloadInput))
            {
                return BadRequest("Download input was empty.");
            }

            try
            {
                // Case-insensitive binding accepts "names" as well as "Names" from the client's
                // JSON.
                var args = JsonSerializer.Deserialize<FileManagerDirectoryContent>(downloadInput, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });

                // Malformed JSON throws JsonException, which lands in the general catch as 500;
                // valid JSON without names gets 400.
                if (args == null || args.Names == null || args.Names.Length == 0)
                {
                    return BadRequest("No items specified to download.");
                }

                var configProvider = _configurationServices.ConfigurationProvider;
                // The switch is checked after parsing, so malformed input reports 500 even when
                // download is disabled.
                if (!configProvider.IsFileExplorerDownloadEnabled)
                {
                    return StatusCode(403, "Download is not enabled.");
                }

                var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
                var rootPath = ResolveRootPath(fileSystem);
                var sourceDir = ResolveTargetPath(fileSystem, rootPath, args.Path);

                // The folder and then every named item are checked before anything is opened, so
                // one refused name rejects the whole download.
                var sourceRefusal = PathRefusal(fileSystem, rootPath, sourceDir);
                if (sourceRefusal != null)
                {
                    return BadRequest(sourceRefusal);
                }
                foreach (var name in args.Names)
                {
                    // A null name becomes empty, so its path equals the source folder itself and
                    // is checked as such.
                    var itemPath = fileSystem.Path.Combine(sourceDir, name ?? string.Empty);
                    var itemRefusal = PathRefusal(fileSystem, rootPath, itemPath);
                    if (itemRefusal != null)
                    {
                        return BadRequest(itemRefusal);
                    }
                }

                // Exactly one name that is an existing file is sent as-is. A single folder,
                // several items or a name that exists as neither go through the zip path.
                var isSingleFile = args.Names.Length == 1 && fileSystem.File.Exists(fileSystem.Path.Combine(sourceDir, args.Names[0]));
                if (isSingleFile)
                {
                    var sourcePath = fileSystem.Path.Combine(sourceDir, args.Names[0]);
                    // The open stream is handed to the File result, which disposes it after the
                    // response is written.
                    var stream = fileSystem.File.OpenRead(sourcePath);
                    // The generic binary type with a file name makes the browser save the file
                    // rather than display it, in contrast to Open.
                    return File(stream, OCTET_STREAM_CONTENT_TYPE, args.Names[0]);
                }

                return BuildZipResponse(fileSystem, sourceDir, args.Names);
            }
            catch (InvalidOperationException invalidEx)
            {
                return BadRequest(invalidEx.Message);
            }
            catch (Exception ex)
            {
                return StatusCode((int)System.Net.HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// Stream a file back to the browser for in-place
        /// preview/edit.  Unlike <see cref="Download"/> the
        /// response carries <c>Content-Disposition: inline</c>
        /// so the client can open the file in a new browser tab
        /// rather than forcing a save dialog.  Reuses the same
        /// path-resolution and permission-check pipeline as
        /// Download.
        /// </summary>
        [HttpGet("Open")]
        [HasPermission(AuthPPermissions.FileExplorerView)]
        public IActionResult Open([FromQuery] string fileSystemId, [FromQuery] string path)
        {
            // Repeats the view-permission check inside the action and answers 403 on failure.
            if (!PermissionChecks.HasPermission(User, AuthPPermissions.FileExplorerView))
            {
                return StatusCode(403, "You do not have permission to view files.");
            }

            if (string.IsNullOrEmpty(path))
            {
                return BadRequest("File path was empty.");
            }

            try
            {
                var fileSystem = _fileSystemFactory.Get(fileSystemId);
                var rootPath = ResolveRootPath(fileSystem);
                // path is the client's virtual path of the file, mapped onto the root the same way
                // as folder paths.
                var absolutePath = ResolveTargetPath(fileSystem, rootPath, path);

                var refusal = PathRefusal(fileSystem, rootPath, absolutePath);
                if (refusal != null)
                {
                    return BadRequest(refusal);
                }
                // Any path that is not an existing file, a folder included, answers 404.
                if (!fileSystem.File.Exists(absolutePath))
                {
                    return NotFound($"File does not exist: {path}");
                }

                var name = fileSystem.Path.GetFileName(absolutePath) ?? string.Empty;
                var stream = fileSystem.File.OpenRead(absolutePath);
                // Inline disposition lets the browser show the file in a tab. nosniff stops the
                // browser from guessing another type, and the script-src policy keeps scripts in
                // opened HTML or SVG content from running.
                Response.Headers["Content-Disposition"] = $"inline; filename=\"{name}\"";
                Response.Headers["X-Content-Type-Options"] = "nosniff";
                Response.Headers["Content-Security-Policy"] = "script-src 'none'";
                // The content type comes from the extension, so the browser can render known types
                // such as PDF or images.
                return File(stream, ResolveContentType(name));
            }
            catch (InvalidOperationException invalidEx)
            {
                return BadRequest(invalidEx.Message);
            }
            catch (Exception ex)
            {
                return StatusCode((int)System.Net.HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// GET endpoint returning the initial path of the requested file system,
        /// or <c>/</c> when the file system does not configure one.
        /// </summary>
        [HttpGet("InitialPath")]
        [HasPermission(AuthPPermissions.FileExplorerView)]
        public IActionResult InitialPath([FromQuery] string fileSystemId)
        {
            // Same in-action permission re-check as Open, answering 403 on failure.
            if (!PermissionChecks.HasPermission(User, AuthPPermissions.FileExplorerView))
            {
                return StatusCode(403, "You do not have permission to browse files.");
            }

            try
            {
                var fileSystem = _fileSystemFactory.Get(fileSystemId);
                // The configured initial path is returned as stored, without ResolveTargetPath or
                // PathRefusal.
                var rootPath = fileSystem.InitialPath;
                var initialPath = string.IsNullOrEmpty(rootPath) ? ROOT_PATH : rootPath;
                return Ok(new FileSystemInitialPath { Path = initialPath });
            }
            catch (InvalidOperationException invalidEx)
            {
                return BadRequest(invalidEx.Message);
            }
            catch (Exception ex)
            {
                return StatusCode((int)System.Net.HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// List the entries (directories and files) under the given directory path in the
        /// <c>FileManagerResponse</c> shape: the files and folders are nested under <c>files</c>
        /// and the current working directory under <c>cwd</c> with the flags
        /// <c>isFile</c>, <c>hasChild</c>, <c>filterPath</c>, and <c>size</c> on each item.
        /// Errors are returned in the response's <c>error</c> field.
        /// </summary>
        private FileManagerResponse ReadDirectory(FileManagerDirectoryContent args, IConfigurationProvider configProvider)
        {
            // Resolves the file system and maps the virtual path to an absolute folder. The folder
            // must pass PathRefusal before anything is listed.
            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var targetPath = ResolveTargetPath(fileSystem, rootPath, args.Path);
            var refusal = PathRefusal(fileSystem, rootPath, targetPath);
            if (refusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, refusal);
            }

            // If the folder does not exist, the enumeration below throws
            // DirectoryNotFoundException, which FileOperations reports as a "400" error.
            var dirInfo = fileSystem.DirectoryInfo.New(targetPath);
            var isReadOnly = fileSystem.IsReadOnly;
            var canWrite = !isReadOnly;
            // The virtual path becomes FilterPath on every child. For root "/srv" and target
            // "/srv/a/b" it is "/a/b/".
            var virtualPath = VirtualDirectoryPath(rootPath, targetPath);

            // On a read-only file system folders are reported as having children
            // instead of enumerating each one.
            var assumeHasChildren = isReadOnly;

            // Delete and upload need both a writable file system and their feature switch. Create,
            // rename and move/copy need only writability, and download and parent navigation
            // depend only on their switches.
            var response = new FileManagerResponse
            {
                RootPath = rootPath,
                AllowDelete = canWrite && configProvider.IsFileExplorerDeleteEnabled,
                AllowUpload = canWrite && configProvider.IsFileExplorerUploadEnabled,
                AllowCreate = canWrite,
                AllowRename = canWrite,
                AllowMoveCopy = canWrite,
                AllowDownload = configProvider.IsFileExplorerDownloadEnabled,
                AllowParentNavigation = configProvider.IsFileExplorerParentNavigationEnabled,
                Cwd = BuildCwdContent(dirInfo, virtualPath, assumeHasChildren: assumeHasChildren)
            };

            var items = new List<FileManagerDirectoryContent>();

            // Subfolders the filter excludes are left out of the listing entirely.
            foreach (var directory in dirInfo.GetDirectories("*", SearchOption.TopDirectoryOnly))
            {
                if (_pathFilter.IsExcluded(fileSystem, directory.FullName))
                {
                    continue;
                }

                items.Add(BuildDirectoryContent(directory, virtualPath, assumeHasChildren: assumeHasChildren));
            }

            // Files are appended after all folders, so folders always come first in the response
            // list.
            foreach (var file in dirInfo.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                items.Add(BuildFileContent(file, virtualPath));
            }

            response.Files = items;
            return response;
        }

        /// <summary>
        /// Run a recursive wildcard search across the requested directory and return the matches in the
        /// <see cref="FileManagerResponse"/> shape. The search pattern is taken from
        /// <see cref="FileManagerDirectoryContent.SearchString"/> (falls back to <c>"*"</c>).
        /// <see cref="FileManagerDirectoryContent.ShowHiddenItems"/> and
        /// <see cref="FileManagerDirectoryContent.CaseSensitive"/> are honoured in-memory.
        /// </summary>
        internal FileManagerResponse SearchDirectory(FileManagerDirectoryContent args, IConfigurationProvider configProvider)
        {
            // Uses the same resolution and refusal steps as ReadDirectory, with the same
            // permission flags in the response.
            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var targetPath = ResolveTargetPath(fileSystem, rootPath, args.Path);
            var refusal = PathRefusal(fileSystem, rootPath, targetPath);
            if (refusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, refusal);
            }

            var dirInfo = fileSystem.DirectoryInfo.New(targetPath);
            var isReadOnly = fileSystem.IsReadOnly;
            var canWrite = !isReadOnly;
            var assumeHasChildren = isReadOnly;
            var virtualPath = VirtualDirectoryPath(rootPath, targetPath);

            var response = new FileManagerResponse
            {
                RootPath = rootPath,
                AllowDelete = canWrite && configProvider.IsFileExplorerDeleteEnabled,
                AllowUpload = canWrite && configProvider.IsFileExplorerUploadEnabled,
                AllowCreate = canWrite,
                AllowRename = canWrite,
                AllowMoveCopy = canWrite,
                AllowDownload = configProvider.IsFileExplorerDownloadEnabled,
                AllowParentNavigation = configProvider.IsFileExplorerParentNavigationEnabled,
                Cwd = BuildCwdContent(dirInfo, virtualPath, assumeHasChildren: assumeHasChildren)
            };

            // The normalised text is passed straight to the enumeration as a wildcard pattern, so
            // "*.txt" finds text files anywhere in the subtree.
            var searchPattern = NormaliseSearchPattern(args.SearchString);
            var items = new List<FileManagerDirectoryContent>();

            // The pattern is matched by the enumeration itself across every level below the
            // target. The checks below only narrow those hits.
            foreach (var directory in dirInfo.GetDirectories(searchPattern, SearchOption.AllDirectories))
            {
                // The cap is checked before each add, so the list never exceeds
                // SEARCH_RESULT_LIMIT entries.
                if (items.Count >= SEARCH_RESULT_LIMIT)
                {
                    break;
                }

                // Hidden and case rules are applied before the filter. Any failing check drops the
                // entry without counting toward the cap.
                if (!IsSearchMatch(directory.Name, args, directory.Attributes))
                {
                    continue;
                }

                if (_pathFilter.IsExcluded(fileSystem, directory.FullName))
                {
                    continue;
                }

                // Each hit's FilterPath is its own parent folder, not the search folder. For root
                // "/srv" and hit "/srv/a/b/c" the parent "/srv/a/b" gives "/a/b/".
                var parentDirVirtual = directory.Parent != null
                    ? VirtualDirectoryPath(rootPath, directory.Parent.FullName)
                    : virtualPath;
                items.Add(BuildDirectoryContent(directory, parentDirVirtual, assumeHasChildren: assumeHasChildren));
            }

            // Files share the same cap as folders, so once folders have filled it this loop stops
            // at its first file.
            foreach (var file in dirInfo.GetFiles(searchPattern, SearchOption.AllDirectories))
            {
                if (items.Count >= SEARCH_RESULT_LIMIT)
                {
                    break;
                }

                if (!IsSearchMatch(file.Name, args, file.Attributes))
                {
                    continue;
                }

                if (_pathFilter.IsExcluded(fileSystem, file.FullName))
                {
                    continue;
                }

                var parentDirVirtual = file.Directory != null
                    ? VirtualDirectoryPath(rootPath, file.Directory.FullName)
                    : virtualPath;
                items.Add(BuildFileContent(file, parentDirVirtual));
            }

            response.Files = items;
            return response;
        }

        /// <summary>
        /// Translate the Syncfusion <c>searchString</c> into a file-system wildcard pattern. An empty or
        /// missing string falls back to <c>"*"</c>; otherwise the trimmed string is used.
        /// </summary>
        internal static string NormaliseSearchPattern(string searchString)
        {
            // Null, empty or whitespace-only text all fall back to "*", matching everything.
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return SEARCH_PATTERN_ALL;
            }
            // Surrounding spaces are removed: "  *.txt " becomes "*.txt".
            return searchString.Trim();
        }

        /// <summary>
        /// Apply the in-memory predicates for <c>ShowHiddenItems</c> and <c>CaseSensitive</c> against
        /// the candidate item name and attributes.
        /// </summary>
        private static bool IsSearchMatch(string name, FileManagerDirectoryContent args, FileAttributes attributes)
        {
            // Hidden items are dropped unless the client asked to see them, judged by the Hidden
            // attribute flag.
            if (!args.ShowHiddenItems && (attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
            {
                return false;
            }

            // Without case sensitivity the enumeration's wildcard match is taken as final.
            if (!args.CaseSensitive)
            {
                return true;
            }

            // Strip the '*' wildcards from the search input and compare as a
            // case-sensitive literal substring.
            var needle = (args.SearchString ?? string.Empty).Trim().Trim('*');
            // A search of only wildcards such as "*" leaves an empty needle, which accepts every
            // name. "*Report*" leaves "Report", which then needs an exact-case match somewhere in
            // the name.
            if (needle.Length == 0)
            {
                return true;
            }
            // Ordinal comparison, so "report.txt" does not match the needle "Report".
            return name.IndexOf(needle, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Map an absolute directory path to its virtual path relative to the root,
        /// using forward slashes with a trailing slash; the root itself maps to <c>/</c>.
        /// </summary>
        internal string VirtualDirectoryPath(string rootPath, string targetPath)
        {
            // Backslashes become slashes and trailing slashes are removed, so Windows-style and
            // Unix-style paths compare alike.
            var normalisedRoot = (rootPath ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            var normalisedTarget = (targetPath ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            // The target must be strictly longer than the root and start with it, compared without
            // regard to case. Otherwise the relative part stays empty.
            var relative = normalisedTarget.Length > normalisedRoot.Length &&
                           normalisedTarget.StartsWith(normalisedRoot, StringComparison.OrdinalIgnoreCase)
                ? normalisedTarget.Substring(normalisedRoot.Length)
                : string.Empty;

            // A target equal to the root maps to "/". So does a name that merely shares the root's
            // prefix: with root "/data" and target "/database" the relative part is "base", which
            // does not start with a slash.
            if (relative.Length == 0 || relative[0] != '/')
            {
                return ROOT_PATH;
            }

            // Root "/data" and target "/data/a/b" give "/a/b/", with the trailing slash the client
            // expects on folder paths.
            return relative + "/";
        }

        /// <summary>
        /// Create a folder inside <see cref="FileManagerDirectoryContent.Path"/> using
        /// <see cref="FileManagerDirectoryContent.Name"/> as its name and return it as a single-item
        /// <c>FileManagerResponse.Files</c>. A folder that already exists is rejected with a
        /// populated <c>error.fileExists</c>.
        /// </summary>
        internal FileManagerResponse CreateFolder(FileManagerDirectoryContent args)
        {
            // An empty name is refused before any file system is resolved.
            if (string.IsNullOrEmpty(args.Name))
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, "Folder name is required.");
            }

            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var parentPath = ResolveTargetPath(fileSystem, rootPath, args.Path);
            // The parent folder is checked first, then the combined new path, so a name that leads
            // outside the root or into an excluded path is refused too.
            var parentRefusal = PathRefusal(fileSystem, rootPath, parentPath);
            if (parentRefusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, parentRefusal);
            }
            var newFolderPath = fileSystem.Path.Combine(parentPath, args.Name);
            var childRefusal = PathRefusal(fileSystem, rootPath, newFolderPath);
            if (childRefusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, childRefusal);
            }
            // The error carries the name in FileExists so the client can present it as a name
            // collision.
            if (fileSystem.Directory.Exists(newFolderPath))
            {
                var collisionResponse = ErrorResponse(ERROR_CODE_BAD_REQUEST, $"A folder named '{args.Name}' already exists.");
                collisionResponse.Error.FileExists = args.Name;
                return collisionResponse;
            }

            // CreateDirectory returns the new folder's info, which is reused for the response
            // without another lookup.
            var createdDir = fileSystem.Directory.CreateDirectory(newFolderPath);
            // FilterPath is the client's own Path as sent, not a recomputed virtual path.
            var successResponse = new FileManagerResponse
            {
                Files = new List<FileManagerDirectoryContent>
                {
                    BuildDirectoryContent(createdDir, args.Path)
                }
            };
            return successResponse;
        }

        /// <summary>
        /// Rename an existing file or folder. The new name lives in <see cref="FileManagerDirectoryContent.NewName"/>
        /// and the current name in <see cref="FileManagerDirectoryContent.Name"/>; the response's
        /// <c>Files</c> contains the renamed item.
        /// </summary>
        internal FileManagerResponse Rename(FileManagerDirectoryContent args)
        {
            // Both names are validated before any file system is resolved.
            if (string.IsNullOrEmpty(args.Name))
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, "Current name is required.");
            }
            if (string.IsNullOrEmpty(args.NewName))
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, "New name is required.");
            }
            // Refusing slashes and backslashes keeps a rename inside the same folder; it cannot
            // serve as a move.
            if (args.NewName.IndexOfAny(new[] { '/', '\\' }) >= 0)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, "New name must not contain a path separator.");
            }

            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var parentPath = ResolveTargetPath(fileSystem, rootPath, args.Path);
            var sourcePath = fileSystem.Path.Combine(parentPath, args.Name);
            var destPath = fileSystem.Path.Combine(parentPath, args.NewName);

            // The destination is checked only when the source passes, and the first refusal found
            // is the one reported.
            var refusal = PathRefusal(fileSystem, rootPath, sourcePath) ?? PathRefusal(fileSystem, rootPath, destPath);
            if (refusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, refusal);
            }
            // The new name must be free as both a file and a folder, since a file cannot be
            // renamed onto a folder or the reverse.
            if (fileSystem.File.Exists(destPath) || fileSystem.Directory.Exists(destPath))
            {
                var collisionResponse = ErrorResponse(
                    ERROR_CODE_BAD_REQUEST,
                    $"An item named '{args.NewName}' already exists.");
                collisionResponse.Error.FileExists = args.NewName;
                return collisionResponse;
            }

            var successResponse = new FileManagerResponse();

            // Files are tried before folders. The item's info is read again after the move so the
            // response reflects the new name.
            if (fileSystem.File.Exists(sourcePath))
            {
                fileSystem.File.Move(sourcePath, destPath);
                var movedFile = fileSystem.FileInfo.New(destPath);
                successResponse.Files = new List<FileManagerDirectoryContent>
                {
                    BuildFileContent(movedFile, args.Path)
                };
                return successResponse;
            }

            if (fileSystem.Directory.Exists(sourcePath))
            {
                fileSystem.Directory.Move(sourcePath, destPath);
                var movedDir = fileSystem.DirectoryInfo.New(destPath);
                successResponse.Files = new List<FileManagerDirectoryContent>
                {
                    BuildDirectoryContent(movedDir, args.Path)
                };
                return successResponse;
            }

            // Reached when the current name exists as neither file nor folder; nothing is changed.
            return ErrorResponse(ERROR_CODE_BAD_REQUEST, $"Item does not exist: {args.Name}");
        }

        /// <summary>
        /// Every handler takes its root from here, so root lookup stays in one place.
        /// </summary>
        private string ResolveRootPath(IFileSystem fileSystem)
        {
            return fileSystem.RootPath;
        }

        /// <summary>
        /// Returns null when the path is inside the configured root, or the error message to surface otherwise.
        /// </summary>
        internal string PathRefusal(IFileSystem fileSystem, string rootPath, string targetPath)
        {
            // Containment is tested before the filter, so a path outside the root always gets the
            // outside-root message even if the filter would also exclude it.
            if (!IsPathInsideRoot(fileSystem, rootPath, targetPath))
            {
                return PATH_OUTSIDE_ROOT_MESSAGE;
            }
            if (_pathFilter.IsExcluded(fileSystem, targetPath))
            {
                return PATH_NOT_ACCESSIBLE_MESSAGE;
            }
            return null;
        }

        /// <summary>
        /// Normalises both paths with the file system's <see cref="IFileSystem.Path"/>
        /// abstraction and confirms the target sits inside the configured root
        /// directory.
        /// </summary>
        internal bool IsPathInsideRoot(IFileSystem fileSystem, string rootPath, string targetPath)
        {
            // Uses the file system's own separator and full-path rules rather than the host's.
            var sep = fileSystem.Path.DirectorySeparatorChar;
            // GetFullPath collapses "." and ".." segments, so "/srv/share/../etc" becomes
            // "/srv/etc" and fails the prefix test below.
            var normalisedRoot = fileSystem.Path.GetFullPath(rootPath);
            var normalisedTarget = fileSystem.Path.GetFullPath(targetPath);

            var rootWithTrail = normalisedRoot.TrimEnd(sep);
            // A root made only of separators, such as "/", trims to empty, and then every target
            // counts as inside.
            if (string.IsNullOrEmpty(rootWithTrail))
            {
                return true;
            }
            var rootPrefix = rootWithTrail + sep;
            // The root itself, with or without a trailing separator, is inside.
            if (string.Equals(normalisedTarget.TrimEnd(sep), rootWithTrail, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // The separator in the prefix stops sibling names from matching: with root
            // "/srv/share", "/srv/share2/x" fails while "/srv/share/x" passes. Comparison ignores
            // case.
            return normalisedTarget.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase);
        }

        private FileManagerResponse TransferItems(FileManagerDirectoryContent args, bool isMove)
        {
            // Move and copy share this method; the label only changes the error messages.
            var actionLabel = isMove ? ACTION_MOVE : ACTION_COPY;
            if (args.Names == null || args.Names.Length == 0)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, $"No items specified to {actionLabel}.");
            }

            // An empty target path is refused here, so the destination can never default to the
            // root.
            if (string.IsNullOrEmpty(args.TargetPath))
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, $"Target path is required for {actionLabel}.");
            }

            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var sourceDir = ResolveTargetPath(fileSystem, rootPath, args.Path);
            var destDir = ResolveTargetPath(fileSystem, rootPath, args.TargetPath);

            // Both folders must pass before any item is handled. The destination check runs only
            // when the source passes.
            var dirRefusal = PathRefusal(fileSystem, rootPath, sourceDir) ?? PathRefusal(fileSystem, rootPath, destDir);
            if (dirRefusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, dirRefusal);
            }

            // A missing destination folder is reported before any item is handled, so nothing is
            // partly transferred in that case.
            if (!fileSystem.Directory.Exists(destDir))
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, $"Destination directory does not exist: {args.TargetPath}");
            }

            var transferredItems = new List<FileManagerDirectoryContent>();
            ErrorDetails transferError = null;

            // Each item is handled on its own. Only the first problem is kept, through ??=, and
            // later items still go ahead.
            foreach (var name in args.Names)
            {
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                var sourcePath = fileSystem.Path.Combine(sourceDir, name);
                var destPath = fileSystem.Path.Combine(destDir, name);

                // A refused item is recorded and skipped without stopping the others.
                var refusal = PathRefusal(fileSystem, rootPath, sourcePath) ?? PathRefusal(fileSystem, rootPath, destPath);
                if (refusal != null)
                {
                    transferError ??= new ErrorDetails { Code = ERROR_CODE_BAD_REQUEST, Message = refusal };
                    continue;
                }

                try
                {
                    if (fileSystem.File.Exists(sourcePath))
                    {
                        // Existing files at the destination are never overwritten. The clash is
                        // reported with FileExists set to the name.
                        if (fileSystem.File.Exists(destPath))
                        {
                            transferError ??= new ErrorDetails { Code = ERROR_CODE_BAD_REQUEST, Message = $"File already exists at destination: {name}", FileExists = name };
                            continue;
                        }

                        if (isMove)
                        {
                            fileSystem.File.Move(sourcePath, destPath);
                        }
                        else
                        {
                            fileSystem.File.Copy(sourcePath, destPath);
                        }

                        // The item's info is read at its new place, and its FilterPath is the
                        // client's TargetPath as sent.
                        var movedFile = fileSystem.FileInfo.New(destPath);
                        transferredItems.Add(BuildFileContent(movedFile, args.TargetPath));
                    }
                    else if (fileSystem.Directory.Exists(sourcePath))
                    {
                        if (fileSystem.Directory.Exists(destPath))
                        {
                            transferError ??= new ErrorDetails { Code = ERROR_CODE_BAD_REQUEST, Message = $"Folder already exists at destination: {name}", FileExists = name };
                            continue;
                        }

                        if (isMove)
                        {
                            fileSystem.Directory.Move(sourcePath, destPath);
                        }
                        else
                        {
                            // A folder copy rebuilds the tree file by file. A failure partway
                            // leaves a partial copy, and the catch below reports it.
                            CopyDirectoryRecursive(fileSystem, sourcePath, destPath);
                        }

                        var movedDir = fileSystem.DirectoryInfo.New(destPath);
                        transferredItems.Add(BuildDirectoryContent(movedDir, args.TargetPath));
                    }
                    else
                    {
                        // A name that exists as neither file nor folder is reported but does not
                        // stop the other items.
                        transferError ??= new ErrorDetails { Code = ERROR_CODE_BAD_REQUEST, Message = $"Source item does not exist: {name}" };
                    }
                }
                catch (Exception ex)
                {
                    // An exception on one item is recorded as "500" with its message, and the loop
                    // moves on to the next name.
                    transferError ??= new ErrorDetails { Code = ERROR_CODE_INTERNAL, Message = ex.Message };
                }
            }

            // The response carries both the items that succeeded and the first error, so the
            // client can show a partial success.
            return new FileManagerResponse
            {
                Files = transferredItems,
                Error = transferError
            };
        }

        private FileManagerResponse DeleteItems(FileManagerDirectoryContent args, IConfigurationProvider configProvider)
        {
            // Delete can be switched off in configuration; it then answers with the "not
            // supported" code, not a permission error.
            if (!configProvider.IsFileExplorerDeleteEnabled)
            {
                return ErrorResponse(ERROR_CODE_NOT_SUPPORTED, "Delete is not enabled.");
            }

            if (args.Names == null || args.Names.Length == 0)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, "No items specified to delete.");
            }

            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var sourceDir = ResolveTargetPath(fileSystem, rootPath, args.Path);
            // The containing folder is checked first, then each item path inside the loop.
            var refusal = PathRefusal(fileSystem, rootPath, sourceDir);
            if (refusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, refusal);
            }

            var deletedItems = new List<FileManagerDirectoryContent>();
            ErrorDetails deleteError = null;

            foreach (var name in args.Names)
            {
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                var itemPath = fileSystem.Path.Combine(sourceDir, name);
                // A refused item is recorded and skipped; the remaining names are still deleted.
                var itemRefusal = PathRefusal(fileSystem, rootPath, itemPath);
                if (itemRefusal != null)
                {
                    deleteError ??= new ErrorDetails { Code = ERROR_CODE_BAD_REQUEST, Message = itemRefusal };
                    continue;
                }

                try
                {
                    if (fileSystem.File.Exists(itemPath))
                    {
                        // The response entry is built before deletion because the item's size and
                        // dates cannot be read once it is gone.
                        var fileInfo = fileSystem.FileInfo.New(itemPath);
                        var fileResponse = BuildFileContent(fileInfo, args.Path);
                        fileSystem.File.Delete(itemPath);
                        deletedItems.Add(fileResponse);
                    }
                    else if (fileSystem.Directory.Exists(itemPath))
                    {
                        var dirInfo = fileSystem.DirectoryInfo.New(itemPath);
                        var dirResponse = BuildDirectoryContent(dirInfo, args.Path);
                        // Folders are deleted with everything inside them.
                        fileSystem.Directory.Delete(itemPath, recursive: true);
                        deletedItems.Add(dirResponse);
                    }
                    else
                    {
                        // A missing item is reported, but the other deletions still happen.
                        deleteError ??= new ErrorDetails { Code = ERROR_CODE_BAD_REQUEST, Message = $"Item does not exist: {name}" };
                    }
                }
                catch (Exception ex)
                {
                    deleteError ??= new ErrorDetails { Code = ERROR_CODE_INTERNAL, Message = ex.Message };
                }
            }

            return new FileManagerResponse
            {
                Files = deletedItems,
                Error = deleteError
            };
        }

        private FileManagerResponse GetDetails(FileManagerDirectoryContent args)
        {
            // Details need no write permission. The folder passes the same refusal check as
            // listing.
            var fileSystem = _fileSystemFactory.Get(GetFileSystemId(args));
            var rootPath = ResolveRootPath(fileSystem);
            var sourceDir = ResolveTargetPath(fileSystem, rootPath, args.Path);

            var refusal = PathRefusal(fileSystem, rootPath, sourceDir);
            if (refusal != null)
            {
                return ErrorResponse(ERROR_CODE_BAD_REQUEST, refusal);
            }

            // With no names selected, the details describe the current folder itself, including
            // the total size of everything under it.
            if (args.Names == null || args.Names.Length == 0)
            {
                var dirInfo = fileSystem.DirectoryInfo.New(sourceDir);
                // A root folder can have an empty Name, so the absolute folder path is shown
                // instead.
                return new FileManagerResponse
                {
                    Details = new FileDetail
                    {
                        Name = string.IsNullOrEmpty(dirInfo.Name) ? sourceDir : dirInfo.Name,
                        Size = FormatSize(GetDirectorySize(fileSystem, sourceDir)),
                        Type = "Folder",
                        Created = FormatDetailDate(dirInfo.CreationTime),
                        Modified = FormatDetailDate(dirInfo.LastWriteTime),
                        Location = sourceDir,
                        IsFile = false,
                        MultipleFiles = false
                    }
                };
            }

            // Details are gathered for each selected name and then reduced to one entry or a
            // summary.
            var details = new List<FileDetail>();
            foreach (var name in args.Names)
            {
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                var itemPath = fileSystem.Path.Combine(sourceDir, name);
                var itemRefusal = PathRefusal(fileSystem, rootPath, itemPath);
                if (itemRefusal != null)
                {
                    // Unlike delete and transfer, one refused name fails the whole request and no
                    // details are returned.
                    return ErrorResponse(ERROR_CODE_BAD_REQUEST, itemRefusal);
                }

                // Names that exist as neither file nor folder are skipped without error.
                if (fileSystem.File.Exists(itemPath))
                {
                    var fileInfo = fileSystem.FileInfo.New(itemPath);
                    details.Add(new FileDetail
                    {
                        Name = fileInfo.Name,
                        Size = FormatSize(fileInfo.Length),
                        Type = fileInfo.Extension ?? string.Empty,
                        Created = FormatDetailDate(fileInfo.CreationTime),
                        Modified = FormatDetailDate(fileInfo.LastWriteTime),
                        Location = sourceDir,
                        IsFile = true,
                        MultipleFiles = false
                    });
                }
                else if (fileSystem.Directory.Exists(itemPath))
                {
                    var dirInfo = fileSystem.DirectoryInfo.New(itemPath);
                    details.Add(new FileDetail
                    {
                        Name = dirInfo.Name,
                        Size = FormatSize(GetDirectorySize(fileSystem, itemPath)),
                        Type = "Folder",
                        Created = FormatDetailDate(dirInfo.CreationTime),
                        Modified = FormatDetailDate(dirInfo.LastWriteTime),
                        Location = sourceDir,
                        IsFile = false,
                        MultipleFiles = false
                    });
                }
            }

            // One detail is returned unchanged. Zero or several go through the summary, so an
            // empty selection yields an empty name, "0 B" and the "multiple" type and location
            // labels.
            return new FileManagerResponse
            {
                Details = details.Count == 1 ? details[0] : SummariseMultipleDetails(details)
            };
        }

        private FileDetail SummariseMultipleDetails(List<FileDetail> details)
        {
            // Sizes are recovered from their display text, so "1.5 KB" counts as 1536 bytes. The
            // total is rebuilt from rounded values.
            var totalSize = details.Sum(d => ParseFormattedSize(d.Size));
            // A single shared type or location is kept, for example ".txt" for all text files.
            // Anything else shows the "multiple" label.
            var type = details.Select(d => d.Type).Distinct().Count() == 1 ? details[0].Type ?? string.Empty : DETAIL_TYPE_MULTIPLE;
            var location = details.Select(d => d.Location).Distinct().Count() == 1 ? details[0].Location ?? string.Empty : DETAIL_LOCATION_MULTIPLE;
            // Creation and change dates are left blank because no single value describes several
            // items.
            return new FileDetail
            {
                Name = string.Join(", ", details.Select(d => d.Name)),
                Size = FormatSize(totalSize),
                Type = type,
                Created = string.Empty,
                Modified = string.Empty,
                Location = location,
                MultipleFiles = true
            };
        }

        private long GetDirectorySize(IFileSystem fileSystem, string dirPath)
        {
            try
            {
                long size = 0;
                // Sums the lengths of every file in the tree. Folders themselves add nothing.
                foreach (var file in fileSystem.Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories))
                {
                    size += fileSystem.FileInfo.New(file).Length;
                }
                return size;
            }
            catch
            {
                // Any failure, such as an unreadable subfolder, makes the whole folder report 0
                // rather than a partial sum.
                return 0;
            }
        }

        // ISO 8601 timestamp (local time) for the details panel.
        internal string FormatDetailDate(System.DateTime value)
        {
            // Invariant culture keeps the digits and separators fixed whatever the server's
            // culture is.
            return value.ToString(DETAIL_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
        }

        private string FormatSize(long bytes)
        {
            string[] sizes = { "B", "KB", "MB", "GB", "TB" };
            double len = bytes;
            int order = 0;
            // Divides by 1024 until the value is below 1024 or the largest unit is reached. 1536
            // bytes gives "1.5 KB", 5,000,000 gives "4.77 MB", and anything past 1024 TB stays in
            // TB.
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len = len / 1024;
            }
            // "0.##" shows at most two decimals and drops trailing zeros, so exactly 2048 bytes
            // prints "2 KB".
            return $"{len:0.##} {sizes[order]}";
        }

        private long ParseFormattedSize(string formatted)
        {
            // Null or empty text counts as zero bytes.
            if (string.IsNullOrEmpty(formatted))
            {
                return 0;
            }

            var parts = formatted.Split(' ');
            // The text must be exactly a number and a unit separated by one space, as FormatSize
            // writes it. Anything else counts as zero.
            if (parts.Length != 2 || !double.TryParse(parts[0], out var value))
            {
                return 0;
            }

            // Multiplies back by powers of 1024: "2 MB" gives 2097152. An unknown unit gives zero.
            return parts[1] switch
            {
                "B" => (long)value,
                "KB" => (long)(value * 1024),
                "MB" => (long)(value * 1024 * 1024),
                "GB" => (long)(value * 1024 * 1024 * 1024),
                "TB" => (long)(value * 1024 * 1024 * 1024 * 1024),
                _ => 0
            };
        }

        private void CopyDirectoryRecursive(IFileSystem fileSystem, string sourceDir, string destDir)
        {
            // The destination is created first so the file copies below have somewhere to go.
            if (!fileSystem.Directory.Exists(destDir))
            {
                fileSystem.Directory.CreateDirectory(destDir);
            }

            foreach (var file in fileSystem.Directory.GetFiles(sourceDir, "*", SearchOption.TopDirectoryOnly))
            {
                var fileName = fileSystem.Path.GetFileName(file) ?? string.Empty;
                var destFile = fileSystem.Path.Combine(destDir, fileName);
                // File.Copy without overwrite throws if the file already exists; the caller
                // catches this for the item.
                fileSystem.File.Copy(file, destFile);
            }

            foreach (var subDir in fileSystem.Directory.GetDirectories(sourceDir, "*", SearchOption.TopDirectoryOnly))
            {
                // Trailing separators are trimmed so GetFileName returns the folder's own last
                // segment rather than an empty string.
                var subDirName = fileSystem.Path.GetFileName(subDir.TrimEnd(Path.DirectorySeparatorChar)) ?? string.Empty;
                var destSubDir = fileSystem.Path.Combine(destDir, subDirName);
                // Recurses depth-first, copying each level's files before descending into its
                // subfolders.
                CopyDirectoryRecursive(fileSystem, subDir, destSubDir);
            }
        }

        internal string ResolveTargetPath(IFileSystem fileSystem, string rootPath, string requestPath)
        {
            // An empty path or "/" means the root itself.
            if (string.IsNullOrEmpty(requestPath) || requestPath == ROOT_PATH)
            {
                return rootPath;
            }

            // Leading slashes are removed so the later Combine treats the rest as relative to the
            // root.
            var relative = requestPath.TrimStart('/');

            // Defensive strip: if the first segment of the request equals the root folder's
            // name, the client has duplicated it. Single-seg "root" → rootPath; strip the prefix.
            var syntheticRootName = fileSystem.Path.GetFileName(rootPath.TrimEnd('/', '\\', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)) ?? string.Empty;
            // A root such as "/" has no last segment, so "Root" stands in as the name to strip.
            if (string.IsNullOrEmpty(syntheticRootName))
            {
                syntheticRootName = SYNTHETIC_ROOT_NAME;
            }
            if (!string.IsNullOrEmpty(syntheticRootName))
            {
                // Compares the first segment with the root's name, ignoring case. For root
                // "/srv/share", the request "/share/docs" becomes "docs" and "/share" alone
                // becomes empty, meaning the root itself.
                var firstSegment = relative.Split('/')[0];
                if (string.Equals(firstSegment, syntheticRootName, StringComparison.OrdinalIgnoreCase))
                {
                    relative = relative.Length > syntheticRootName.Length
                        ? relative.Substring(syntheticRootName.Length).TrimStart('/')
                        : string.Empty;
                }
            }

            // Stripping the root name can leave nothing, which again means the root.
            if (string.IsNullOrEmpty(relative))
            {
                return rootPath;
            }

            // Slashes become the host's separator before combining with the root.
            var nativeRelative = relative.Replace('/', Path.DirectorySeparatorChar);
            // No containment check is made here; ".." segments survive, and every caller runs
            // PathRefusal on the result.
            var combinedPath = fileSystem.Path.Combine(rootPath, nativeRelative);

            var directorySeparator = fileSystem.Path.DirectorySeparatorChar;
            // A single trailing separator is removed, so "/srv/share/docs/" becomes
            // "/srv/share/docs". A one-character path such as "/" is kept as it is.
            if (combinedPath.Length > 1)
            {
                if (combinedPath[combinedPath.Length - 1] == '/' ||
                    combinedPath[combinedPath.Length - 1] == directorySeparator)
                {
                    combinedPath = combinedPath.Substring(0, combinedPath.Length - 1);
                }
            }

            return combinedPath;
        }

        private FileManagerDirectoryContent BuildCwdContent(IDirectoryInfo dir, string virtualPath, bool assumeHasChildren = false)
        {
            // A root folder with an empty name is shown as "Root".
            var name = string.IsNullOrEmpty(dir.Name) ? SYNTHETIC_ROOT_NAME : dir.Name;
            // The current folder's FilterPath is its parent's virtual path: "/a/b/" gives "/a/",
            // and both "/" and "/a/" give "/".
            return new FileManagerDirectoryContent
            {
                Name = name,
                Size = 0,
                IsFile = false,
                DateModified = dir.LastWriteTime,
                DateCreated = dir.CreationTime,
                Type = dir.Extension,
                HasChild = HasSubdirectories(dir, assumeHasChildren),
                FilterPath = GetParentVirtualPath(virtualPath)
            };
        }

        /// <summary>
        /// Wrap a directory in the <see cref="FileManagerDirectoryContent"/> shape used
        /// by the Syncfusion File Manager.  <paramref name="parentPath"/> is reused as
        /// <see cref="FileManagerDirectoryContent.FilterPath"/> so the component can
        /// navigate into the directory using the path the client already knows about.
        /// </summary>
        private FileManagerDirectoryContent BuildDirectoryContent(IDirectoryInfo dir, string parentPath, bool assumeHasChildren = false)
        {
            // A null parent path becomes "/", so FilterPath is never null.
            return new FileManagerDirectoryContent
            {
                Name = dir.Name,
                Size = 0,
                IsFile = false,
                DateModified = dir.LastWriteTime,
                DateCreated = dir.CreationTime,
                Type = dir.Extension,
                HasChild = HasSubdirectories(dir, assumeHasChildren),
                FilterPath = parentPath ?? ROOT_PATH
            };
        }

        /// <summary>
        /// Wrap a file in the <see cref="FileManagerDirectoryContent"/> shape used by the
        /// Syncfusion File Manager.  <paramref name="parentPath"/> is reused as
        /// <see cref="FileManagerDirectoryContent.FilterPath"/> so the component can address
        /// the entry within its enclosing directory.
        /// </summary>
        private FileManagerDirectoryContent BuildFileContent(IFileInfo file, string parentPath)
        {
            // Size is the raw byte length; formatted sizes appear only in the details panel.
            return new FileManagerDirectoryContent
            {
                Name = file.Name,
                Size = file.Length,
                IsFile = true,
                DateModified = file.LastWriteTime,
                DateCreated = file.CreationTime,
                Type = file.Extension,
                HasChild = false,
                FilterPath = parentPath ?? ROOT_PATH
            };
        }

        /// <summary>
        /// Return the parent virtual path used by the Syncfusion File Manager breadcrumb.
        /// The root and top-level paths report <c>/</c> as their parent.
        /// </summary>
        private string GetParentVirtualPath(string requestPath)
        {
            // Empty input and the root both report "/".
            if (string.IsNullOrEmpty(requestPath) || requestPath == ROOT_PATH)
            {
                return ROOT_PATH;
            }

            // "/a/b/" trims to "/a/b", whose last slash is at index 2, giving "/a/". For "/a/" the
            // last slash is at index 0, giving "/".
            var trimmed = requestPath.TrimEnd('/');
            var lastSlash = trimmed.LastIndexOf('/');
            if (lastSlash <= 0)
            {
                return ROOT_PATH;
            }

            return trimmed.Substring(0, lastSlash + 1);
        }

        /// <summary>
        /// Determines whether a directory has any sub-directory contents. Returns true without
        /// enumerating when <paramref name="assumeHasChildren"/> is set.
        /// </summary>
        internal bool HasSubdirectories(IDirectoryInfo dir, bool assumeHasChildren = false)
        {
            // Read-only file systems pass true, which skips one extra directory enumeration per
            // listed folder.
            if (assumeHasChildren)
            {
                return true;
            }

            try
            {
                // Only subfolders count; a folder that holds files alone reports no children.
                var subdirs = dir.GetDirectories("*", SearchOption.TopDirectoryOnly);
                return subdirs.Length > 0;
            }
            catch
            {
                // A failed enumeration, for example denied access, reports no children instead of
                // failing the whole listing.
                return false;
            }
        }

        /// <summary>
        /// Emit a FileManagerResponse populated with an <see cref="ErrorDetails"/> entry.
        /// Error responses are delivered as HTTP 200 with the <c>error</c> field populated.
        /// </summary>
        private FileManagerResponse ErrorResponse(string code, string message)
        {
            // Only the code and message are set. Callers that report a name collision add
            // FileExists afterwards.
            return new FileManagerResponse
            {
                Error = new ErrorDetails
                {
                    Code = code,
                    Message = message
                }
            };
        }
    }
}
