/*
 * Pairs a folder list with the hierarchy separator that FolderSelector places after INBOX; both
 * are kept as passed, null included.
 */
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public class MailFolderListing
    {
        public MailFolderListing(IList<MailFolder> folders, string separator)
        {
            Folders = folders;
            Separator = separator;
        }
        public IList<MailFolder> Folders { get; private set; }
        public string Separator { get; private set; }
    }
}
