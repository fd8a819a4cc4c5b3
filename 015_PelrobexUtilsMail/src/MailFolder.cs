namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// One entry of a server folder listing.
    /// </summary>
    public class MailFolder
    {
        public MailFolder()
        {
            // A folder counts as selectable unless the listing says otherwise.
            Selectable = true;
        }

        /// <summary>
        /// The folder name to pass to MoveMails.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Set when the server marks this as its deleted-items folder; preferred over matching by name.
        /// </summary>
        public bool IsDeletedItems { get; set; }

        /// <summary>
        /// Folders that cannot be selected are never chosen.
        /// </summary>
        public bool Selectable { get; set; }
    }
}
