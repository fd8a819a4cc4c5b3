using System;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// Represents a single folder of an IMAP account.
	///
	/// An instance is a handle onto a folder; it does not require the folder to
	/// exist until one of its members is used. Every operation that would
	/// change the account throws <see cref="NotSupportedException"/>.
	/// </summary>
	[Serializable]
	public class ImapDirectoryInfo : DirectoryInfoBase
	{
		/// <summary>
		/// Shared with the owning file system; a folder handle holds no state of its own beyond its
		/// normalised path.
		/// </summary>
		private readonly Mailboxes _mailboxes;
		/// <summary>
		/// Always the canonical rooted form, for example "INBOX\\Sent" or "/INBOX/Sent/" become
		/// "/INBOX/Sent", so FullName and ToString agree for equal folders.
		/// </summary>
		private readonly string _path;

		/// <summary>
		/// The file system is handed to the base unchecked here, while a null listing throws at
		/// once because PathOf is called on it in the next step.
		/// </summary>
		internal ImapDirectoryInfo(IFileSystem fileSystem, Mailboxes mailboxes, string path) : base(fileSystem)
		{
			// Checked before the path is normalised, since normalising needs the listing.
			_mailboxes = mailboxes ?? throw new ArgumentNullException(nameof(mailboxes));
			// The path is normalised but not checked for existence; a handle onto a missing folder
			// is valid and reports Exists as false.
			_path = mailboxes.PathOf(path);
		}

		/// <summary>
		/// Nothing is cached per handle, so there is nothing to reload; every member reads the
		/// listing afresh.
		/// </summary>
		public override void Refresh()
		{
		}

		/// <summary>
		/// Folders are always directories; not changeable.
		/// </summary>
		public override System.IO.FileAttributes Attributes
		{
			// Always reported as a read-only directory, whatever the path, even for a folder that
			// does not exist.
			get => System.IO.FileAttributes.Directory | System.IO.FileAttributes.ReadOnly;
			// Setting any attribute is refused like every other change.
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets a value indicating whether the folder exists.
		/// </summary>
		public override bool Exists => _mailboxes.Exists(_path);

		/// <summary>
		/// An IMAP folder has no extension.
		/// </summary>
		public override string Extension => string.Empty;

		/// <summary>
		/// Gets the full path of the folder within the account.
		/// </summary>
		public override string FullName => _path;

		/// <summary>
		/// Gets the folder's mailbox name, without the leading separator.
		/// </summary>
		public override string Name => _mailboxes.MailboxOf(_path);

		/// <summary>
		/// Gets the date and time, in the local time zone, the folder was created.
		///
		/// An IMAP folder reports no such time; <c>DateTime.Now</c> is returned.
		/// </summary>
		public override DateTime CreationTime
		{
			// There is no stored time, so each read returns the current clock and two reads
			// differ.
			get => DateTime.Now;
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets or sets the date and time, in coordinated universal time (UTC), the folder was created.
		/// </summary>
		public override DateTime CreationTimeUtc
		{
			// Like the local getter, a fresh clock value on each read.
			get => DateTime.UtcNow;
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets the date and time, in the local time zone, the folder was last accessed.
		///
		/// An IMAP folder reports no such time; <c>DateTime.Now</c> is returned.
		/// </summary>
		public override DateTime LastAccessTime
		{
			get => DateTime.Now;
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets or sets the date and time, in coordinated universal time (UTC), the folder was last accessed.
		/// </summary>
		public override DateTime LastAccessTimeUtc
		{
			get => DateTime.UtcNow;
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets the date and time, in the local time zone, the folder was last written to.
		///
		/// An IMAP folder reports no such time; <c>DateTime.Now</c> is returned.
		/// </summary>
		public override DateTime LastWriteTime
		{
			get => DateTime.Now;
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets the date and time, in coordinated universal time (UTC), the folder was last written to.
		/// </summary>
		public override DateTime LastWriteTimeUtc
		{
			get => DateTime.UtcNow;
			set => throw ImapFileSystem.ReadOnly();
		}

		/// <summary>
		/// Gets the parent folder, or null for the root.
		/// </summary>
		public override IDirectoryInfo Parent
		{
			// The root yields null; every other folder yields the root, since the listing is flat.
			get
			{
				// Computed from the normalised path, so "/" and "" both count as the root.
				var parent = _mailboxes.ParentOf(_path);

				// Built through the factory so the parent shares this handle's listing.
				return parent == null ? null : FileSystem.DirectoryInfo.New(parent);
			}
		}

		/// <summary>
		/// Gets the root of the account.
		///
		/// An IMAP account has a single root rather than a tree of volumes, so
		/// this never returns null.
		/// </summary>
		public override IDirectoryInfo Root => FileSystem.DirectoryInfo.New(Mailboxes.ROOT);

		/// <summary>
		/// Returns the sub folders of this folder.
		/// </summary>
		public override IDirectoryInfo[] GetDirectories()
			=> GetDirectories(ImapFileSystem.SEARCH_ALL, SearchOption.TopDirectoryOnly);

		/// <summary>
		/// Returns the sub folders of this folder matching a pattern.
		/// </summary>
		/// <param name="searchPattern">
		/// A wildcard matched against each folder name.
		/// </param>
		public override IDirectoryInfo[] GetDirectories(string searchPattern)
			=> GetDirectories(searchPattern, SearchOption.TopDirectoryOnly);

		/// <summary>
		/// Returns the sub folders of this folder matching a pattern.
		/// </summary>
		/// <param name="searchPattern">
		/// A wildcard matched against each folder name.
		/// </param>
		/// <param name="searchOption">
		/// Ignored.
		/// </param>
		public override IDirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption)
			=> FileSystem.Directory.GetDirectories(_path, searchPattern, searchOption).Select(child => (IDirectoryInfo) FileSystem.DirectoryInfo.New(child)).ToArray();

		/// <summary>
		/// An IMAP folder holds no files; always returns an empty list.
		/// </summary>
		public override IFileInfo[] GetFiles() => new IFileInfo[0];

		/// <summary>
		/// An IMAP folder holds no files; always returns an empty list.
		/// </summary>
		/// <param name="searchPattern">
		/// Ignored.
		/// </param>
		public override IFileInfo[] GetFiles(string searchPattern) => new IFileInfo[0];

		/// <summary>
		/// An IMAP folder holds no files; always returns an empty list.
		/// </summary>
		/// <param name="searchPattern">
		/// Ignored.
		/// </param>
		/// <param name="searchOption">
		/// Ignored.
		/// </param>
		public override IFileInfo[] GetFiles(string searchPattern, SearchOption searchOption) => new IFileInfo[0];

		/// <summary>
		/// Returns the sub folders of this folder.
		/// </summary>
		public override IFileSystemInfo[] GetFileSystemInfos()
			=> GetFileSystemInfos(ImapFileSystem.SEARCH_ALL, SearchOption.TopDirectoryOnly);

		/// <summary>
		/// Returns the sub folders of this folder matching a pattern.
		/// </summary>
		/// <param name="searchPattern">
		/// A wildcard matched against each folder name.
		/// </param>
		public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern)
			=> GetFileSystemInfos(searchPattern, SearchOption.TopDirectoryOnly);

		/// <summary>
		/// Returns the sub folders of this folder matching a pattern.
		/// </summary>
		/// <param name="searchPattern">
		/// A wildcard matched against each folder name.
		/// </param>
		/// <param name="searchOption">
		/// Ignored.
		/// </param>
		public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption)
			=> GetDirectories(searchPattern, searchOption).Cast<IFileSystemInfo>().ToArray();

		/// <summary>
		/// Creates this folder; throws, as an IMAP account cannot be changed.
		/// </summary>
		public override void Create() => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// Creates a sub folder; throws, as an IMAP account cannot be changed.
		/// </summary>
		/// <param name="path">
		/// Ignored.
		/// </param>
		public override IDirectoryInfo CreateSubdirectory(string path) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// Deletes this folder; throws, as an IMAP account cannot be changed.
		/// </summary>
		public override void Delete() => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// Deletes this folder; throws, as an IMAP account cannot be changed.
		/// </summary>
		/// <param name="recursive">
		/// Ignored.
		/// </param>
		public override void Delete(bool recursive) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// Moves this folder; throws, as an IMAP account cannot be changed.
		/// </summary>
		/// <param name="destDirName">
		/// Ignored.
		/// </param>
		public override void MoveTo(string destDirName) => throw ImapFileSystem.ReadOnly();

		/// <summary>
		/// Returns the canonical rooted path, the same value as FullName.
		/// </summary>
		public override string ToString() => _path;

		// The enumerating forms list through the array forms above.
		public override System.Collections.Generic.IEnumerable<IDirectoryInfo> EnumerateDirectories() => GetDirectories();
		public override System.Collections.Generic.IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern) => GetDirectories(searchPattern);
		public override System.Collections.Generic.IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, SearchOption searchOption) => GetDirectories(searchPattern, searchOption);
		public override System.Collections.Generic.IEnumerable<IFileInfo> EnumerateFiles() => GetFiles();
		public override System.Collections.Generic.IEnumerable<IFileInfo> EnumerateFiles(string searchPattern) => GetFiles(searchPattern);
		public override System.Collections.Generic.IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, SearchOption searchOption) => GetFiles(searchPattern, searchOption);
		public override System.Collections.Generic.IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos() => GetFileSystemInfos();
		public override System.Collections.Generic.IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern) => GetFileSystemInfos(searchPattern);
		public override System.Collections.Generic.IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, SearchOption searchOption) => GetFileSystemInfos(searchPattern, searchOption);

#if NET
		// The members that newer frameworks add; enumeration options only choose the depth.
		private static SearchOption Depth(EnumerationOptions options) => options.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

		public override IDirectoryInfo[] GetDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, Depth(enumerationOptions));
		public override IFileInfo[] GetFiles(string searchPattern, EnumerationOptions enumerationOptions) => new IFileInfo[0];
		public override IFileSystemInfo[] GetFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, Depth(enumerationOptions));
		public override System.Collections.Generic.IEnumerable<IDirectoryInfo> EnumerateDirectories(string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(searchPattern, enumerationOptions);
		public override System.Collections.Generic.IEnumerable<IFileInfo> EnumerateFiles(string searchPattern, EnumerationOptions enumerationOptions) => new IFileInfo[0];
		public override System.Collections.Generic.IEnumerable<IFileSystemInfo> EnumerateFileSystemInfos(string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemInfos(searchPattern, enumerationOptions);

		/// <summary>
		/// IMAP folders are not links.
		/// </summary>
		public override string LinkTarget => null;
		public override void CreateAsSymbolicLink(string pathToTarget) => throw ImapFileSystem.ReadOnly();
		public override IFileSystemInfo ResolveLinkTarget(bool returnFinalTarget) => null;
#endif
	}
}
