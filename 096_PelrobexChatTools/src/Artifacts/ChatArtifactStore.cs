/*
 * Stores text artifacts as files, one folder per conversation, and maps a handle back to a full
 * path for reading. Write and ResolveForRead both go through ConversationFolder, so a blank
 * conversation id lands in a shared folder and other ids are sanitized like file names. Write
 * returns the sanitized name, which is the handle ResolveForRead later expects. ResolveForRead
 * rejects separators and "..", then checks that the full path stays inside the folder and that the
 * file exists.
 */
using System;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Chat.Tools.Artifacts;

/// <summary>
/// File-backed <see cref="IChatArtifactStore"/> under <c>&lt;FileStore&gt;/Chat/artifacts/{conversationId}/</c>.
/// </summary>
public class ChatArtifactStore : IChatArtifactStore
{
    private const string ARTIFACTS_SUBDIR = "Chat";
    private const string ARTIFACTS_LEAF = "artifacts";
    private const string SHARED_CONVERSATION = "_shared";

    private readonly IFileSystem _fileSystem;
    private readonly string _root;

    public ChatArtifactStore(IFileSystem fileSystem, string rootOverride = null)
    {
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        // With no override, the root is <RootPath>/Chat/artifacts, and a null RootPath is passed
        // as an empty string.
        _root = string.IsNullOrWhiteSpace(rootOverride)
            ? _fileSystem.Path.Combine(_fileSystem.RootPath ?? string.Empty, ARTIFACTS_SUBDIR, ARTIFACTS_LEAF)
            : rootOverride;
    }

    public string Write(string conversationId, string name, string content)
    {
        var safeName = SanitizeName(name);
        var folder = ConversationFolder(conversationId);
        _fileSystem.Directory.CreateDirectory(folder);
        _fileSystem.File.WriteAllText(_fileSystem.Path.Combine(folder, safeName), content ?? string.Empty);
        return safeName;
    }

    public string ResolveForRead(string conversationId, string handle)
    {
        if (string.IsNullOrWhiteSpace(handle) || handle.IndexOfAny(new[] { '/', '\\' }) >= 0 || handle.Contains(".."))
        {
            throw new ArgumentException("Invalid artifact handle.");
        }

        var folder = _fileSystem.Path.GetFullPath(ConversationFolder(conversationId));
        var resolved = _fileSystem.Path.GetFullPath(_fileSystem.Path.Combine(folder, handle));
        // The trailing separator stops a sibling folder from passing the prefix test: folder
        // .../c1 would otherwise accept .../c10/x.
        var folderRoot = folder.EndsWith(_fileSystem.Path.DirectorySeparatorChar)
            ? folder
            : folder + _fileSystem.Path.DirectorySeparatorChar;
        if (!resolved.StartsWith(folderRoot, StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException("Artifact handle resolves outside the conversation folder.");
        }

        if (!_fileSystem.File.Exists(resolved))
        {
            throw new System.IO.FileNotFoundException("Artifact not found.", handle);
        }

        return resolved;
    }

    public string ConversationFolder(string conversationId)
    {
        var leaf = string.IsNullOrWhiteSpace(conversationId)
            ? SHARED_CONVERSATION
            : SanitizeName(conversationId);
        return _fileSystem.Path.Combine(_root, leaf);
    }

    private string SanitizeName(string value)
    {
        var invalid = _fileSystem.Path.GetInvalidFileNameChars();
        // Each invalid file-name character becomes '_' and the result is trimmed. Empty, "." and
        // ".." collapse to "_", so distinct inputs can map to the same file.
        var cleaned = new string((value ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
        return string.IsNullOrEmpty(cleaned) || cleaned == "." || cleaned == ".."
            ? "_"
            : cleaned;
    }
}
