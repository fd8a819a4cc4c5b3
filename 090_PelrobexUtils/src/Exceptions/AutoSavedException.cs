using System;

namespace Pelrobex.Utils.Exceptions
{
    /// <summary>
    /// Exception used to determine whether a record has been autosaved more recently than required
    /// </summary>
    public class AutoSavedException : SystemException
    {
        /// <summary>
        /// AutosaveException constructor
        /// </summary>
        /// <param name="SavedDate">Date/time save occurred</param>
        /// <param name="AutoSavedDate">Date/time autosave occurred</param>
        public AutoSavedException(DateTime SavedDate, DateTime AutoSavedDate)
        {
            // Both timestamps are kept so a handler can tell which copy is newer. The exception
            // message is left at the SystemException default.
            this.SavedDate = SavedDate;
            this.AutoSavedDate = AutoSavedDate;
        }

        /// <summary>
        /// Property representing Saved date
        /// </summary>
        public DateTime SavedDate { get; set; }

        /// <summary>
        /// Property representing Autosaved Date
        /// </summary>
        public DateTime AutoSavedDate { get; set; }
    }
}
