using System;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// The <c>Path</c> component of an <see cref="ImapFileSystem"/>.
	/// </summary>
	public class ImapPath : IPath
	{
		/// <summary>
		/// Used only by Exists, which goes through this file system's Directory component.
		/// </summary>
		private readonly IFileSystem _fileSystem;
		/// <summary>
		/// The shared listing, used here for normalising paths and finding parents and names.
		/// </summary>
		private readonly Mailboxes _mailboxes;

		/// <summary>
		/// Arguments are stored unchecked; ImapFileSystem passes non-null values.
		/// </summary>
		internal ImapPath(IFileSystem fileSystem, Mailboxes mailboxes)
		{
			// Assigned before any member runs, as Exists delegates through this file system.
			_fileSystem = fileSystem;
			// Combine and GetFullPath depend on this to produce rooted, forward-slash paths.
			_mailboxes = mailboxes;
		}

		/// <summary>
		/// Gets the IFileSystem instance that this stream instance uses to interact with the file system.
		/// </summary>
		public IFileSystem FileSystem => _fileSystem;

		/// <summary>
		/// An IMAP folder path always uses the forward slash.
		/// </summary>
		public char AltDirectorySeparatorChar => Mailboxes.SEPARATOR;

		/// <summary>
		/// An IMAP folder path always uses the forward slash.
		/// </summary>
		public char DirectorySeparatorChar => Mailboxes.SEPARATOR;

		/// <summary>
		/// The path separator; always a semicolon.
		/// </summary>
		public char PathSeparator => ';';

		/// <summary>
		/// An IMAP folder path has no volumes; this is always a colon.
		/// </summary>
		public char VolumeSeparatorChar => ':';

		/// <summary>
		/// Combines two folder paths.
		/// </summary>
		/// <param name="path1">
		/// The first folder path.
		/// </param>
		/// <param name="path2">
		/// The second folder path.
		/// </param>
		public string Combine(string path1, string path2) => Join(path1, path2);

		/// <summary>
		/// Combines three folder paths.
		/// </summary>
		/// <param name="path1">
		/// The first folder path.
		/// </param>
		/// <param name="path2">
		/// The second folder path.
		/// </param>
		/// <param name="path3">
		/// The third folder path.
		/// </param>
		public string Combine(string path1, string path2, string path3) => Join(path1, path2, path3);

		/// <summary>
		/// Combines four folder paths.
		/// </summary>
		/// <param name="path1">
		/// The first folder path.
		/// </param>
		/// <param name="path2">
		/// The second folder path.
		/// </param>
		/// <param name="path3">
		/// The third folder path.
		/// </param>
		/// <param name="path4">
		/// The fourth folder path.
		/// </param>
		public string Combine(string path1, string path2, string path3, string path4) => Join(path1, path2, path3, path4);

		/// <summary>
		/// Combines an array of folder paths.
		/// </summary>
		/// <param name="paths">
		/// The folder paths to combine in order.
		/// </param>
		public string Combine(params string[] paths)
			=> paths == null ? Mailboxes.ROOT : Join(paths);

		/// <summary>
		/// A path exists when the folder it names exists.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		public bool Exists(string path) => _fileSystem.Directory.Exists(path);

		/// <summary>
		/// Gets as a string the directory name of the specified path.
		/// </summary>
		/// <param name="path">
		/// The path of a file or directory.
		/// </param>
		public string GetDirectoryName(string path) => _mailboxes.ParentOf(path);

		/// <summary>
		/// Returns the folder's mailbox name, without the leading separator.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		public string GetFileName(string path) => _mailboxes.MailboxOf(path);

		/// <summary>
		/// Gets the absolute path for the specified path string.
		/// </summary>
		/// <param name="path">
		/// The path to resolve.
		/// </param>
		public string GetFullPath(string path) => _mailboxes.PathOf(path);

		/// <summary>
		/// Gets the root of a folder path; always <c>/</c> for an IMAP account.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		public string GetPathRoot(string path) => Mailboxes.ROOT;

		/// <summary>
		/// IMAP folders have no extension; the path is returned unchanged.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		/// <param name="extension">
		/// Ignored.
		/// </param>
		public string ChangeExtension(string path, string extension) => path;

		/// <summary>
		/// IMAP folders have no extension; always an empty string.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		public string GetExtension(string path) => string.Empty;

		/// <summary>
		/// Returns the folder name, as folders have no extension to strip.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		public string GetFileNameWithoutExtension(string path) => GetFileName(path);

		/// <summary>
		/// IMAP folders have no extension, so this is always false.
		/// </summary>
		/// <param name="path">
		/// The folder path.
		/// </param>
		public bool HasExtension(string path) => false;

		/// <summary>
		/// IMAP folder names cannot contain a slash.
		/// </summary>
		public char[] GetInvalidFileNameChars() => new[] { Mailboxes.SEPARATOR };

		/// <summary>
		/// No character is invalid in an IMAP folder path.
		/// </summary>
		public char[] GetInvalidPathChars() => new char[0];

		/// <summary>
		/// Returns a random folder name using the platform's random file name generator.
		/// </summary>
		public string GetRandomFileName() => System.IO.Path.GetRandomFileName();

		/// <summary>
		/// Returns a unique temporary path using the platform's temp file generator.
		/// </summary>
		public string GetTempFileName() => System.IO.Path.GetTempFileName();

		/// <summary>
		/// Gets the path to the temporary folder of the host.
		/// </summary>
		public string GetTempPath() => System.IO.Path.GetTempPath();

		/// <summary>
		/// True for a non-empty path that begins with a separator.
		///
		/// Mirrors <see cref="System.IO.Path.IsPathRooted(string)"/>.
		/// </summary>
		public bool IsPathRooted(string path) => !string.IsNullOrEmpty(path) && (path[0] == Mailboxes.SEPARATOR || path[0] == Mailboxes.ALTERNATE_SEPARATOR);

		/// <summary>
		/// At least one character that is not simply blank space.
		/// </summary>
		public bool IsPathValid(string path) => !string.IsNullOrWhiteSpace(path);

		/// <summary>
		/// Joins folder paths with the <c>/</c> separator, skipping empty ones,
		/// and normalises the result to a rooted path.
		/// </summary>
		public string Join(params string[] paths)
		{
			// Empty and null parts are dropped so no double separator is produced; for example
			// "INBOX" and "" give "INBOX", then "/INBOX". Repeated inner slashes in a part are
			// kept.
			var joined = string.Join(Mailboxes.SEPARATOR.ToString(), paths.Where(path => !string.IsNullOrEmpty(path)).ToArray());

			// Normalised last, so a result with no parts at all becomes the root "/".
			return _mailboxes.PathOf(joined);
		}

#if NET
		// The members that newer frameworks add, on the same rules as the string forms above.
		public string Combine(params ReadOnlySpan<string> paths) => Join(paths.ToArray());
		public string Join(params ReadOnlySpan<string> paths) => Join(paths.ToArray());
		public string Join(string path1, string path2) => Join(new[] { path1, path2 });
		public string Join(string path1, string path2, string path3) => Join(new[] { path1, path2, path3 });
		public string Join(string path1, string path2, string path3, string path4) => Join(new[] { path1, path2, path3, path4 });
		public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2) => Join(path1.ToString(), path2.ToString());
		public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3) => Join(path1.ToString(), path2.ToString(), path3.ToString());
		public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, ReadOnlySpan<char> path4) => Join(path1.ToString(), path2.ToString(), path3.ToString(), path4.ToString());
		public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, Span<char> destination, out int charsWritten) => TryCopy(Join(path1, path2), destination, out charsWritten);
		public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, Span<char> destination, out int charsWritten) => TryCopy(Join(path1, path2, path3), destination, out charsWritten);

		private static bool TryCopy(string value, Span<char> destination, out int charsWritten)
		{
			charsWritten = value.AsSpan().TryCopyTo(destination) ? value.Length : 0;
			return charsWritten == value.Length;
		}

		public bool EndsInDirectorySeparator(string path) => !string.IsNullOrEmpty(path) && (path[path.Length - 1] == Mailboxes.SEPARATOR || path[path.Length - 1] == Mailboxes.ALTERNATE_SEPARATOR);
		public bool EndsInDirectorySeparator(ReadOnlySpan<char> path) => EndsInDirectorySeparator(path.ToString());
		public string TrimEndingDirectorySeparator(string path) => EndsInDirectorySeparator(path) && path.Length > 1 ? path.Substring(0, path.Length - 1) : path;
		public ReadOnlySpan<char> TrimEndingDirectorySeparator(ReadOnlySpan<char> path) => TrimEndingDirectorySeparator(path.ToString()).AsSpan();

		/// <summary>
		/// Folders are all at the root, so the base path does not change the result.
		/// </summary>
		public string GetFullPath(string path, string basePath) => GetFullPath(path);
		public string GetRelativePath(string relativeTo, string path) => _mailboxes.MailboxOf(path);
		public bool IsPathFullyQualified(string path) => IsPathRooted(path);
		public bool IsPathFullyQualified(ReadOnlySpan<char> path) => IsPathRooted(path.ToString());
		public bool IsPathRooted(ReadOnlySpan<char> path) => IsPathRooted(path.ToString());
		public bool HasExtension(ReadOnlySpan<char> path) => false;
		public ReadOnlySpan<char> GetDirectoryName(ReadOnlySpan<char> path) => GetDirectoryName(path.ToString()).AsSpan();
		public ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path) => ReadOnlySpan<char>.Empty;
		public ReadOnlySpan<char> GetFileName(ReadOnlySpan<char> path) => GetFileName(path.ToString()).AsSpan();
		public ReadOnlySpan<char> GetFileNameWithoutExtension(ReadOnlySpan<char> path) => GetFileName(path);
		public ReadOnlySpan<char> GetPathRoot(ReadOnlySpan<char> path) => Mailboxes.ROOT.AsSpan();
#endif
	}
}
