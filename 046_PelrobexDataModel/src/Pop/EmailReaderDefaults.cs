namespace Pelrobex.Data.Model.Pop
{
    /// <summary>
    /// Inbound email reader defaults.
    /// </summary>
    public static class EmailReaderDefaults
    {
        /// <summary>
        /// Default IMAP / POP folder name.
        /// </summary>
        public const string FOLDER = "INBOX";

        /// <summary>
        /// Default preview depth in days.
        /// </summary>
        public const int PREVIEW_WINDOW_DAYS = 3;

        /// <summary>
        /// Default batch size.
        /// </summary>
        public const int BATCH_SIZE = 500;
    }
}
