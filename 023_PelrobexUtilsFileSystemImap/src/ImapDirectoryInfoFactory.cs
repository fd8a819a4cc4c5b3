using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// The <c>DirectoryInfo</c> component of an <see cref="ImapFileSystem"/>.
	/// </summary>
	internal class ImapDirectoryInfoFactory : IDirectoryInfoFactory
	{
		/// <summary>
		/// Passed to every handle so each one can reach the shared Directory and DirectoryInfo
		/// components.
		/// </summary>
		private readonly IFileSystem _fileSystem;
		/// <summary>
		/// The single listing every handle created here reads from.
		/// </summary>
		private readonly Mailboxes _mailboxes;

		/// <summary>
		/// Both arguments are checked here, unlike in ImapDirectory and ImapPath.
		/// </summary>
		internal ImapDirectoryInfoFactory(IFileSystem fileSystem, Mailboxes mailboxes)
		{
			// Fails fast on a null file system rather than at the first handle created.
			_fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
			_mailboxes = mailboxes ?? throw new ArgumentNullException(nameof(mailboxes));
		}

		/// <summary>
		/// Gets the IFileSystem instance that this stream instance uses to interact with the file system.
		/// </summary>
		public IFileSystem FileSystem => _fileSystem;

		/// <summary>
		/// Kept only to satisfy the interface; it forwards to New.
		/// </summary>
		[Obsolete("Use `IDirectoryInfoFactory.New(string)` instead")]
		public IDirectoryInfo FromDirectoryName(string directoryName) => New(directoryName);

		/// <summary>
		/// No existence check; any string, including null, gives a handle, with null normalised to
		/// the root.
		/// </summary>
		public IDirectoryInfo New(string path) => new ImapDirectoryInfo(_fileSystem, _mailboxes, path);

		/// <summary>
		/// Only the local path text is reused; a local DirectoryInfo such as C:\Mail\INBOX becomes
		/// the mailbox "C:/Mail/INBOX", not a local folder.
		/// </summary>
		public IDirectoryInfo Wrap(DirectoryInfo directoryInfo)
			=> directoryInfo == null ? null : New(directoryInfo.FullName);
	}
}
