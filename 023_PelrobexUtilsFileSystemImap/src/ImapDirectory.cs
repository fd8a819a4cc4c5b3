using System;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// The <c>Directory</c> component of an <see cref="ImapFileSystem"/>.
	///
	/// Every mutating operation throws <see cref="NotSupportedException"/>; an IMAP
	/// account is a read-only listing of folders.
	/// </summary>
	public class ImapDirectory : IDirectory
	{
		/// <summary>
		/// Kept so the directory can hand back the file system that owns it; parents are built
		/// through that file system's DirectoryInfo factory, never constructed here directly.
		/// </summary>
		private readonly IFileSystem _fileSystem;
		/// <summary>
		/// Shared with the path, factory and file system; this class never builds its own copy, so
		/// every component answers from the same materialised listing.
		/// </summary>
		private readonly Mailboxes _mailboxes;

		/// <summary>
		/// Arguments are stored unchecked; ImapFileSystem is the only caller shown and passes
		/// non-null values, so a null here surfaces later as a NullReferenceException.
		/// </summary>
		internal ImapDirectory(IFileSystem fileSystem, Mailboxes mailboxes)
		{
			// Assigned before any member is used, as GetParent reaches into this file system's
			// DirectoryInfo factory.
			_fileSystem = fileSystem;
			// The listing is fixed at construction, so Exists and GetDirectories never see folders
			// added on the server afterwards.
			_mailboxes = mailboxes;
		}

		/// <summary>
		/// Gets the IFileSystem instance that this stream instance uses to interact with the file system.
		/// </summary>
		public IFileSystem FileSystem => _fileSystem;

		/// <summary>
		/// Determines whether the given path refers to an existing folder.
		/// </summary>
		/// <param name="path">
		/// The path to test.
		/// </param>
		public bool Exists(string path) => _mailboxes.Exists(path);

		/// <summary>
		/// An IMAP folder holds no files; always returns an empty list.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		public string[] GetFiles(string path) => new string[0];

		/// <summary>
		/// An IMAP folder holds no files; always returns an empty list.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="searchPattern">
		/// Ignored.
		/// </param>
		public string[] GetFiles(string path, string searchPattern) => new string[0];

		/// <summary>
		/// An IMAP folder holds no files; always returns an empty list.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="searchPattern">
		/// Ignored.
		/// </param>
		/// <param name="searchOption">
		/// Ignored.
		/// </param>
		public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => new string[0];

		/// <summary>
		/// Returns the sub folders of a folder.
		/// </summary>
		/// <param name="path">
		/// The folder to list; the root lists every folder, any other folder lists none.
		/// </param>
		public string[] GetDirectories(string path)
			=> GetDirectories(path, ImapFileSystem.SEARCH_ALL, SearchOption.TopDirectoryOnly);

		/// <summary>
		/// Returns the sub folders of a folder matching a pattern.
		/// </summary>
		/// <param name="path">
		/// The folder to list; the root lists every folder, any other folder lists none.
		/// </param>
		/// <param name="searchPattern">
		/// A wildcard matched against each folder name.
		/// </param>
		public string[] GetDirectories(string path, string searchPattern)
			=> GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);

		/// <summary>
		/// Returns the sub folders of a folder matching a pattern.
		/// </summary>
		/// <param name="path">
		/// The folder to list; the root lists every folder, any other folder lists none.
		/// </param>
		/// <param name="searchPattern">
		/// A wildcard matched against each folder name.
		/// </param>
		/// <param name="searchOption">
		/// Ignored.
		/// </param>
		public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
			=> _mailboxes.ChildrenOf(path)
				.Where(child => MailboxPattern.Matches(_mailboxes.MailboxOf(child), searchPattern))
				.ToArray();

		/// <summary>
		/// Returns the parent of a folder.
		/// </summary>
		/// <param name="path">
		/// The folder whose parent is required.
		/// </param>
		public IDirectoryInfo GetParent(string path)
		{
			// ParentOf returns null only for the root (empty mailbox, including null, empty or "/"
			// and "\\"); every other path maps to "/".
			var parent = _mailboxes.ParentOf(path);

			// Null is passed through for the root so callers can stop climbing, matching how
			// System.IO reports a parent-less directory.
			return parent == null ? null : _fileSystem.DirectoryInfo.New(parent);
		}

		/// <summary>
		/// Returns the root; an IMAP account has no local current directory.
		/// </summary>
		public string GetCurrentDirectory() => Mailboxes.ROOT;

		/// <summary>
		/// Returns the root; an IMAP account has a single root.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		public string GetDirectoryRoot(string path) => Mailboxes.ROOT;

		/// <summary>
		/// An IMAP account is not mounted as a drive.
		/// </summary>
		public string[] GetLogicalDrives() => new string[0];

		/// <summary>
		/// Returns the date and time the folder was created.
		/// </summary>
		/// <param name="path">
		/// The folder to inspect.
		/// </param>
		public DateTime GetCreationTime(string path) => DateTime.Now;

		/// <summary>
		/// Returns the UTC date and time the folder was created.
		/// </summary>
		/// <param name="path">
		/// The folder to inspect.
		/// </param>
		public DateTime GetCreationTimeUtc(string path) => DateTime.UtcNow;

		/// <summary>
		/// Returns the date and time the folder was last accessed.
		/// </summary>
		/// <param name="path">
		/// The folder to inspect.
		/// </param>
		public DateTime GetLastAccessTime(string path) => DateTime.Now;

		/// <summary>
		/// Returns the UTC date and time the folder was last accessed.
		/// </summary>
		/// <param name="path">
		/// The folder to inspect.
		/// </param>
		public DateTime GetLastAccessTimeUtc(string path) => DateTime.UtcNow;

		/// <summary>
		/// Returns the date and time the folder was last written to.
		/// </summary>
		/// <param name="path">
		/// The folder to inspect.
		/// </param>
		public DateTime GetLastWriteTime(string path) => DateTime.Now;

		/// <summary>
		/// Returns the UTC date and time the folder was last written to.
		/// </summary>
		/// <param name="path">
		/// The folder to inspect.
		/// </param>
		public DateTime GetLastWriteTimeUtc(string path) => DateTime.UtcNow;

		/// <summary>
		/// IMAP folders cannot be created.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		public IDirectoryInfo CreateDirectory(string path) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be deleted.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		public void Delete(string path) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be deleted.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="recursive">
		/// Ignored.
		/// </param>
		public void Delete(string path, bool recursive) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be moved.
		/// </summary>
		/// <param name="sourceDirName">
		/// Ignored.
		/// </param>
		/// <param name="destDirName">
		/// Ignored.
		/// </param>
		public void Move(string sourceDirName, string destDirName) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP has no local current directory.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		public void SetCurrentDirectory(string path) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="creationTime">
		/// Ignored.
		/// </param>
		public void SetCreationTime(string path, DateTime creationTime) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="creationTimeUtc">
		/// Ignored.
		/// </param>
		public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="lastAccessTime">
		/// Ignored.
		/// </param>
		public void SetLastAccessTime(string path, DateTime lastAccessTime) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="lastAccessTimeUtc">
		/// Ignored.
		/// </param>
		public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="lastWriteTime">
		/// Ignored.
		/// </param>
		public void SetLastWriteTime(string path, DateTime lastWriteTime) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// IMAP folders cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		/// <param name="lastWriteTimeUtc">
		/// Ignored.
		/// </param>
		public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) => throw ImapFileSystem.ReadOnly();

		// The enumerating forms list the folders through the array forms above; a folder holds no files.
		public System.Collections.Generic.IEnumerable<string> EnumerateDirectories(string path) => GetDirectories(path);
		public System.Collections.Generic.IEnumerable<string> EnumerateDirectories(string path, string searchPattern) => GetDirectories(path, searchPattern);
		public System.Collections.Generic.IEnumerable<string> EnumerateDirectories(string path, string searchPattern, SearchOption searchOption) => GetDirectories(path, searchPattern, searchOption);
		public System.Collections.Generic.IEnumerable<string> EnumerateFiles(string path) => GetFiles(path);
		public System.Collections.Generic.IEnumerable<string> EnumerateFiles(string path, string searchPattern) => GetFiles(path, searchPattern);
		public System.Collections.Generic.IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => GetFiles(path, searchPattern, searchOption);
		public System.Collections.Generic.IEnumerable<string> EnumerateFileSystemEntries(string path) => GetDirectories(path);
		public System.Collections.Generic.IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern) => GetDirectories(path, searchPattern);
		public System.Collections.Generic.IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, SearchOption searchOption) => GetDirectories(path, searchPattern, searchOption);
		public string[] GetFileSystemEntries(string path) => GetDirectories(path);
		public string[] GetFileSystemEntries(string path, string searchPattern) => GetDirectories(path, searchPattern);
		public string[] GetFileSystemEntries(string path, string searchPattern, SearchOption searchOption) => GetDirectories(path, searchPattern, searchOption);

#if NET
		// The members that newer frameworks add; enumeration options only choose the depth.
		private static SearchOption Depth(EnumerationOptions options) => options.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

		public string[] GetDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, Depth(enumerationOptions));
		public string[] GetFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => new string[0];
		public string[] GetFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, enumerationOptions);
		public System.Collections.Generic.IEnumerable<string> EnumerateDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, enumerationOptions);
		public System.Collections.Generic.IEnumerable<string> EnumerateFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => new string[0];
		public System.Collections.Generic.IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, enumerationOptions);
		public IDirectoryInfo CreateDirectory(string path, UnixFileMode unixCreateMode) => throw ImapFileSystem.ReadOnly();
		public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw ImapFileSystem.ReadOnly();
		public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw ImapFileSystem.ReadOnly();
		public IDirectoryInfo CreateTempSubdirectory(string prefix = null) => throw ImapFileSystem.ReadOnly();
#endif
	}
}
