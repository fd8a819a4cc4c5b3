using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// An <see cref="IFileSystem"/> backed by the folders of an IMAP account.
	///
	/// Folders map onto directories: the root directory lists every folder of
	/// the account, and the folders themselves list nothing. Messages are not
	/// files, so <c>File</c>, <c>FileInfo</c>, <c>FileStream</c> and
	/// <c>StreamReader</c> throw.
	///
	/// An IMAP account is a listing of folders, so it is strictly read-only.
	/// Every mutating member throws <see cref="NotSupportedException"/>.
	///
	/// The folders are materialised on construction; when the folder source is
	/// disposable, the file system owns and disposes it.
	/// </summary>
	public class ImapFileSystem : FileSystemBase, IDisposable
	{
		/// <summary>
		/// The wildcard matching every folder.
		/// </summary>
		internal const string SEARCH_ALL = "*";

		/// <summary>
		/// The message thrown by every member that would change an account.
		/// </summary>
		internal const string READ_ONLY_MESSAGE = "An IMAP account is a read-only folder listing.";

		/// <summary>
		/// The message thrown by members that would address a message as a file; messages are not files of an IMAP account.
		/// </summary>
		internal const string FILES_MESSAGE = "An IMAP account is browsed for its folders only; its messages are not files.";

		/// <summary>
		/// Holds the folder source only when it is disposable; null otherwise, which makes Dispose
		/// a no-op.
		/// </summary>
		private readonly IDisposable _connection;
		/// <summary>
		/// Guards against disposing the connection twice when Dispose is called more than once.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// Builds a file system over the folders of an account.
		///
		/// When <paramref name="folders"/> is disposable, for example a
		/// disposable connection, the file system owns it and disposes it with
		/// itself; otherwise it is left to the caller.
		/// </summary>
		/// <param name="folders">
		/// The account to browse.
		/// </param>
		public ImapFileSystem(IEmailFolders folders)
		{
			// Checked before listing so a null source fails with ArgumentNullException rather than
			// a NullReferenceException.
			if (folders == null)
				throw new ArgumentNullException(nameof(folders));

			// The folders are listed once, here; if the listing call throws, no connection is
			// taken over and the caller still owns the source.
			var mailboxes = new Mailboxes(folders.ListFolders());

			// Ownership is taken only after the listing succeeded, so a failed construction leaves
			// disposal to the caller.
			_connection = folders as IDisposable;

			// Every component gets the same listing instance, so paths, existence and children
			// stay consistent across them.
			Path = new ImapPath(this, mailboxes);
			Directory = new ImapDirectory(this, mailboxes);
			DirectoryInfo = new ImapDirectoryInfoFactory(this, mailboxes);

			// Exposed so callers can read the server separator and the folder set without going
			// through the directory interface.
			Mailboxes = mailboxes;
		}

		/// <summary>
		/// The materialised folder structure this file system browses.
		/// </summary>
		public Mailboxes Mailboxes { get; }

		/// <summary>
		/// Gets the IDirectory instance that this file system instance uses to interact with the file system.
		/// </summary>
		public override IDirectory Directory { get; }

		/// <summary>
		/// Gets the IDirectoryInfoFactory instance that this file system instance uses to interact with the file system.
		/// </summary>
		public override IDirectoryInfoFactory DirectoryInfo { get; }

		/// <summary>
		/// Gets the IPath instance that this file system instance uses to interact with the file system.
		/// </summary>
		public override IPath Path { get; }

		/// <summary>
		/// Messages are not files; accessing this throws.
		/// </summary>
		public override IFile File => throw Files();

		/// <summary>
		/// Messages are not files; accessing this throws.
		/// </summary>
		public override IFileInfoFactory FileInfo => throw Files();

		/// <summary>
		/// Messages are not files; accessing this throws.
		/// </summary>
		public override IFileStreamFactory FileStream => throw Files();

		/// <summary>
		/// Messages are not files; accessing this throws.
		/// </summary>
		public override IFileSystemStreamReader StreamReader => throw Files();

		/// <summary>
		/// An IMAP account is read only; accessing this throws.
		/// </summary>
		public override IFileSystemStreamWriter StreamWriter => throw ReadOnly();

		/// <summary>
		/// Drives cannot be enumerated for an IMAP account.
		/// </summary>
		public override IDriveInfoFactory DriveInfo => throw new NotSupportedException(READ_ONLY_MESSAGE);

		/// <summary>
		/// An IMAP account offers no change notifications.
		/// </summary>
		public override IFileSystemWatcherFactory FileSystemWatcher => throw new NotSupportedException(READ_ONLY_MESSAGE);

		/// <summary>
		/// The rooted path of this file system; an IMAP account has a single root.
		/// </summary>
		public override string RootPath => Mailboxes.ROOT;

		/// <summary>
		/// An IMAP account is a read-only listing of folders, so this is always true.
		/// </summary>
		public override bool IsReadOnly => true;

		/// <summary>
		/// Builds the exception thrown by every member that would change an account.
		/// </summary>
		internal static NotSupportedException ReadOnly() => new NotSupportedException(READ_ONLY_MESSAGE);

		/// <summary>
		/// Builds the exception thrown by members that would address a message as a file.
		/// </summary>
		private static NotSupportedException Files() => new NotSupportedException(FILES_MESSAGE);

		/// <summary>
		/// Releases the connection the file system owns, when it owns one.
		///
		/// Idempotent. Only a file system built from a disposable folder source
		/// owns a connection; otherwise this does nothing.
		/// </summary>
		public void Dispose()
		{
			// A repeat call returns at once, so the connection is disposed at most once.
			if (_disposed)
				return;

			// Set before disposing, so a throwing Dispose on the connection is not retried by a
			// later call.
			_disposed = true;

			// Other members still work after disposal, as they read only the materialised listing
			// and not the connection.
			_connection?.Dispose();
		}
	}
}
