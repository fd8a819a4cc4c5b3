using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// Centralises VBScript stub DLL path generation and hash-based lookup.
/// Path format: &lt;workPath&gt;/VBScriptStub_&lt;jobDefId&gt;_&lt;expressionsHash&gt;.dll
/// </summary>
public class VBScriptPathHelper
{
    /// <summary>
    /// Stub algorithm version.
    /// </summary>
    public const string VBSCRIPT_STUB_VERSION = "6.0.0.0";

    /// <summary>
    /// Stub names follow the pattern prefix, job definition id, underscore, hash, extension; the
    /// search patterns below depend on this layout.
    /// </summary>
    private const string STUB_FILE_PREFIX = "VBScriptStub_";
    private const string DLL_EXTENSION = ".dll";

    private readonly IFileSystem _fileSystem;

    /// <summary>
    /// Initialises a new instance of <see cref="VBScriptPathHelper"/>.
    /// </summary>
    /// <param name="fileSystem">File system abstraction used for path and directory operations.</param>
    public VBScriptPathHelper(IFileSystem fileSystem)
    {
        _fileSystem = fileSystem;
    }

    /// <summary>
    /// Returns the fully-qualified path for a new stub DLL with the supplied hash.
    /// </summary>
    /// <param name="jobDefId">The job definition ID.</param>
    /// <param name="workPath">The directory where stubs are stored.</param>
    /// <param name="expressionsHash">Hash of the VBScript expressions used in the job definition.</param>
    /// <returns>The absolute path for the stub DLL.</returns>
    public string GenerateNewFilePath(string jobDefId, string workPath, string expressionsHash)
    {
        // For job "J1" and hash "abc" in "/w" this gives "/w/VBScriptStub_J1_abc.dll".
        return _fileSystem.Path.Combine(workPath, GetPrefix(jobDefId) + expressionsHash + DLL_EXTENSION);
    }

    /// <summary>
    /// Returns the path of the most recently written stub DLL for the given job definition, or null if none exist.
    /// </summary>
    /// <param name="jobDefId">The job definition ID to look up.</param>
    /// <param name="workPath">The directory to search.</param>
    /// <returns>The full path to the most recently modified stub DLL, or null.</returns>
    public string? GetCurrentFile(string jobDefId, string workPath)
    {
        var searchPattern = GetPrefix(jobDefId) + "*" + DLL_EXTENSION;
        // Only the top directory is searched, so stubs in subfolders are never found.
        var files = _fileSystem.DirectoryInfo.New(workPath)
            .GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

        IFileInfo? latest = null;
        foreach (var file in files)
        {
            // The strictly greater test keeps the first file seen when write times are equal,
            // which depends on enumeration order.
            if (latest == null || file.LastWriteTimeUtc > latest.LastWriteTimeUtc)
                latest = file;
        }

        return latest?.FullName;
    }

    /// <summary>
    /// Returns all stub DLL paths for the given job definition, in no guaranteed order.
    /// </summary>
    /// <param name="jobDefId">The job definition ID to look up.</param>
    /// <param name="workPath">The directory to search.</param>
    /// <returns>An array of full paths to matching stub DLLs; empty if none found.</returns>
    public string[] GetAllStubs(string jobDefId, string workPath)
    {
        var searchPattern = GetPrefix(jobDefId) + "*" + DLL_EXTENSION;
        var files = _fileSystem.DirectoryInfo.New(workPath)
            .GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

        return files.Select(f => f.FullName).ToArray();
    }

    /// <summary>
    /// Builds the file-name prefix for a given job definition (e.g. <c>VBScriptStub_550e8400-..._</c>).
    /// </summary>
    /// <param name="jobDefId">The job definition ID.</param>
    /// <returns>The file-name prefix string.</returns>
    private static string GetPrefix(string jobDefId)
    {
        // The trailing underscore keeps job "J1" from matching stubs of job "J10" in the wildcard
        // search.
        return STUB_FILE_PREFIX + jobDefId + "_";
    }
}
