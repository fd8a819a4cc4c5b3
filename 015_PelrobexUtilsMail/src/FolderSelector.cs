/*
 * Chooses a folder name from a server's folder list: either the deleted-items folder or a folder
 * asked for by name. Both public methods first narrow the list to non-null, selectable, named
 * folders. They then match names ordinally, ignoring case, and try the bare name before INBOX plus
 * separator plus name. A folder the server flags as deleted items wins over any name match. The
 * match comes back in the list's own spelling, or null when nothing fits.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public static class FolderSelector
    {
        /// <summary>
        /// These names are tried in this order, so "Deleted Items" wins when both exist.
        /// </summary>
        public static readonly string[] DELETED_ITEMS_NAMES = new[] { "Deleted Items", "Trash" };

        public static string DeletedItems(IEnumerable<MailFolder> folders, string separator)
        {
            var usable = Usable(folders);
            foreach (var folder in usable)
            {
                if (folder.IsDeletedItems)
                    return folder.Name;
            }
            foreach (var name in DELETED_ITEMS_NAMES)
            {
                var match = NamedAmong(usable, name, separator);
                if (match != null)
                    return match;
            }
            return null;
        }

        public static string Named(IEnumerable<MailFolder> folders, string name, string separator)
        {
            return NamedAmong(Usable(folders), name, separator);
        }

        private static string NamedAmong(IList<MailFolder> usable, string name, string separator)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var plain = Exactly(usable, name);
            if (plain == null && !string.IsNullOrEmpty(separator))
                plain = Exactly(usable, "INBOX" + separator + name);
            return plain;
        }

        private static IList<MailFolder> Usable(IEnumerable<MailFolder> folders)
        {
            var usable = new List<MailFolder>();
            if (folders == null)
                return usable;
            foreach (var folder in folders)
            {
                if (folder != null && folder.Selectable && !string.IsNullOrEmpty(folder.Name))
                    usable.Add(folder);
            }
            return usable;
        }

        private static string Exactly(IList<MailFolder> folders, string name)
        {
            foreach (var folder in folders)
            {
                if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
                    return folder.Name;
            }
            return null;
        }
    }
}
