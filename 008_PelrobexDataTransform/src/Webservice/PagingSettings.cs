/*
 * Paging options read from a behaviour's JSON PageSettings. Defaults are start 1, increment 1, an
 * empty PagePath, and status code 0, which PagingFactory treats as no end-of-request code.
 * PageIncrementPath has no default and stays null.
 */
using System.Xml.Serialization;

namespace Pelrobex.Data.Transform.Webservice
{
    public class PagingSettings
    {
        private const int PAGE_START_DEFAULT = 1;
        private const int PAGE_INCREMENT_DEFAULT = 1;
        
        public PagingSettings()
        {
            PageStart = PAGE_START_DEFAULT;
            PageIncrement = PAGE_INCREMENT_DEFAULT;
            PagePath = string.Empty;
            EndOfRequestStatusCode = 0;
        }
        
        public int PageStart
        {
            get; set;
        }

        public int PageIncrement
        {
            get; set;
        }

        public string PagePath
        {
            get; set;
        }

        public string PageIncrementPath
        {
            get; set;
        }

        public int EndOfRequestStatusCode
        {
            get; set;
        }

        /// <summary>
        /// Same instance is equal and null is not. Otherwise all five values must match; strings
        /// use ordinal ==, so a null PageIncrementPath and an empty one count as different.
        /// </summary>
        public bool AreEqual(PagingSettings compareTo)
        {
            if(ReferenceEquals(this, compareTo))
            {
                return true;
            }

            if (compareTo == null)
            {
                return false;
            }

            return PageStart == compareTo.PageStart && PageIncrement == compareTo.PageIncrement &&
                   PagePath == compareTo.PagePath &&
                   PageIncrementPath == compareTo.PageIncrementPath && EndOfRequestStatusCode == compareTo.EndOfRequestStatusCode;
        }
    }
}
