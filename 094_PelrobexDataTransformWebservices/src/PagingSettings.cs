/*
 * Holds the paging options deserialized from a behaviour's PageSettings, defaulting to page 1 and
 * step 1 for any value the text omits.
 */
using System;
namespace Pelrobex.Data.Transform.Webservices
{
    public class PagingSettings
    {
        private const Int32 PAGE_START_DEFAULT = 1;
        private const Int32 PAGE_INCREMENT_DEFAULT = 1;

        public PagingSettings()
        {
            PageStart = PAGE_START_DEFAULT;
            PageIncrement = PAGE_INCREMENT_DEFAULT;
            PagePath = string.Empty;
            EndOfRequestStatusCode = 0;
        }

        public int PageStart { get; set; }

        public int PageIncrement { get; set; }

        public string PagePath { get; set; }

        /// <summary>
        /// This has no default and stays null unless set. UrlPageRequest writes the increment to
        /// the query only when it is non-empty.
        /// </summary>
        public string PageIncrementPath { get; set; }

        /// <summary>
        /// Zero means no end-of-request status code. PagingFactory adds an ErrorCodePaging handler
        /// only when this is non-zero.
        /// </summary>
        public int EndOfRequestStatusCode { get; set; }

        /// <summary>
        /// Compares all five settings by value, with strings compared by content.
        /// </summary>
        public bool AreEqual(PagingSettings compareTo)
        {
            if (this == compareTo)
                return true;

            if (compareTo == null)
                return false;

            return PageStart == compareTo.PageStart
                 && PageIncrement == compareTo.PageIncrement
                 && PagePath == compareTo.PagePath
                 && PageIncrementPath == compareTo.PageIncrementPath
                 && EndOfRequestStatusCode == compareTo.EndOfRequestStatusCode;
        }
    }
}
