using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Utils.FileSystem.Imap
{
	/// <summary>
	/// The complete folder structure of an IMAP account, materialised once from
	/// a <see cref="MailFolderListing"/>.
	///
	/// A folder is addressed by its path within the account, for example
	/// <c>/INBOX/Sent</c>; the root is <c>/</c>. The server hierarchy separator
	/// is kept, but paths are always normalised to forward slashes.
	/// </summary>
	public class Mailboxes
	{
		/// <summary>
		/// The path of the root directory.
		/// </summary>
		public const string ROOT = "/";

		/// <summary>
		/// Paths use this separator whatever separator the server reports.
		/// </summary>
		internal const char SEPARATOR = '/';

		/// <summary>
		/// Accepted on input and rewritten to SEPARATOR, so Windows-style paths resolve to the same
		/// folder.
		/// </summary>
		internal const char ALTERNATE_SEPARATOR = '\\';

		/// <summary>
		/// Reported only; it is not applied when splitting names, which is why the listing stays
		/// flat.
		/// </summary>
		private readonly string _serverSeparator;

		/// <summary>
		/// Distinct mailbox names in listing order until sorted at the end of Add; ChildrenOf
		/// relies on this order.
		/// </summary>
		private readonly List<string> _names = new List<string>();

		/// <summary>
		/// Case-insensitive, so "Inbox" and "INBOX" count as one folder; the first spelling listed
		/// is kept.
		/// </summary>
		private readonly HashSet<string> _lookup = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Materialises the folder structure of an account.
		/// </summary>
		/// <param name="listing">
		/// The materialised listing; must not be <c>null</c>.
		/// </param>
		public Mailboxes(MailFolderListing listing)
		{
			// A null listing throws, whereas a null folder collection inside it just gives an
			// empty account.
			if (listing == null)
				throw new ArgumentNullException(nameof(listing));

			// A null separator is kept as an empty string so ServerSeparator never returns null.
			_serverSeparator = listing.Separator ?? string.Empty;

			// Run once; the listing is never refreshed afterwards.
			Add(listing.Folders);
		}

		/// <summary>
		/// The hierarchy separator the server uses, for example <c>.</c>.
		/// </summary>
		public string ServerSeparator => _serverSeparator;

		/// <summary>
		/// Determines whether a path names a real folder.
		///
		/// The root always exists.
		/// </summary>
		/// <param name="path">
		/// The folder path to test.
		/// </param>
		public bool Exists(string path)
		{
			// Null, empty, "/" and "\\" all normalise to the empty root name.
			var mailbox = MailboxOf(path);

			// The root always exists; other names are looked up without regard to case.
			return mailbox.Length == 0 || _lookup.Contains(mailbox);
		}

		/// <summary>
		/// Returns the direct children of a folder.
		///
		/// Only the root has children; every other folder has none.
		/// </summary>
		/// <param name="path">
		/// The folder whose children are required; the root lists every folder.
		/// </param>
		public IList<string> ChildrenOf(string path)
		{
			// Any non-root path, existing or not, has no children.
			if (MailboxOf(path).Length > 0)
				return new List<string>();

			// Returned as rooted paths in the case-insensitive order fixed when the names were
			// added, for example "/Archive", "/INBOX".
			return _names.Select(PathOf).ToList();
		}

		/// <summary>
		/// Normalises a path to the mailbox name it refers to, without a leading
		/// or trailing separator.
		///
		/// The root is returned as an empty string.
		/// </summary>
		/// <param name="path">
		/// The path to normalise.
		/// </param>
		public string MailboxOf(string path)
		{
			// Null and empty both map to the root, so callers never see a NullReferenceException
			// from a missing path.
			if (string.IsNullOrEmpty(path))
				return string.Empty;

			// Only leading and trailing separators are trimmed; for example "\\INBOX\\Sent\\"
			// becomes "INBOX/Sent", and "//" becomes the root.
			return path.Replace(ALTERNATE_SEPARATOR, SEPARATOR).Trim(SEPARATOR);
		}

		/// <summary>
		/// Returns the canonical rooted path of a mailbox name.
		/// </summary>
		/// <param name="mailbox">
		/// The mailbox name, empty for the root.
		/// </param>
		public string PathOf(string mailbox)
		{
			// Normalised first so a name already rooted is not prefixed twice.
			var name = MailboxOf(mailbox);

			// For example "INBOX" becomes "/INBOX", and "" becomes "/".
			return name.Length == 0 ? ROOT : ROOT + name;
		}

		/// <summary>
		/// Returns the path of a folder's parent, which is always the root.
		///
		/// The root has no parent, so <c>null</c> is returned for it.
		/// </summary>
		/// <param name="path">
		/// The folder whose parent is required.
		/// </param>
		public string ParentOf(string path) => MailboxOf(path).Length == 0 ? null : ROOT;

		private void Add(IEnumerable<MailFolder> folders)
		{
			// A listing with no folder collection yields an account with only the root.
			if (folders == null)
				return;

			foreach (var folder in folders)
			{
				// Entries without a name are skipped instead of failing the whole listing.
				if (folder == null || string.IsNullOrEmpty(folder.Name))
					continue;

				// Normalised so the same folder written with different separators is stored once.
				var mailbox = MailboxOf(folder.Name);

				// A name that reduces to the root, such as "/", is dropped, and a case-insensitive
				// duplicate keeps its first spelling.
				if (mailbox.Length == 0 || !_lookup.Add(mailbox))
					continue;

				_names.Add(mailbox);
			}

			// Sorted once after all adds, so listing order from the server does not affect what
			// the root lists.
			_names.Sort(StringComparer.OrdinalIgnoreCase);
		}
	}
}
