namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Per-job settings for reading mail; the defaults match the selector's fallbacks.
    /// </summary>
    public class MailReaderSettings
    {
        private string _folder;

        public MailReaderSettings()
        {
            Folder = "INBOX";
            BatchCap = 500;
            PreviewWindowDays = 3;
        }

        public string JobId { get; set; }

        public string TfmHash { get; set; }

        public string Folder
        {
            get { return _folder; }
            set
            {
                // Null or empty becomes INBOX, so Folder is never empty.
                _folder = string.IsNullOrEmpty(value) ? "INBOX" : value;
            }
        }

        public int BatchCap { get; set; }

        public int PreviewWindowDays { get; set; }

        /// <summary>
        /// Design mode is preview, not processing: a cursor advanced by a preview would mark mail
        /// as processed before anything ran.
        /// </summary>
        public bool DesignMode { get; set; }
    }
}
