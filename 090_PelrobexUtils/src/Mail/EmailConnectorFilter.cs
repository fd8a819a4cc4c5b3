using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This class encapsulates the filtering options for email retrieved from an email server.
    /// </summary>
    public class EmailConnectorFilter
    {
        /// <summary>
        /// Filter values are inserted as given between double quotes.
        /// </summary>
        private const string FROM_TEMPLATE = "From like \"{0}\"";
        private const string SUBJECT_TEMPLATE = "Subject like \"{0}\"";
        private const string OPERATOR = " AND ";

        /// <summary>
        /// Gets or sets the filter to apply to the from field
        /// </summary>
        public string FromFilter { get; set; }

        /// <summary>
        /// Gets or sets the filter to apply to the subject field.
        /// </summary>
        public string SubjectFilter { get; set; }

        /// <summary>
        /// Gets or sets the filter to apply to the attachments field of an email.
        /// </summary>
        public string AttachmentFilter { get; set; }

        /// <summary>
        /// Gets or sets a specific list of UIDLs to match the filter with.
        /// </summary>
        public List<string> UIDLFilter { get; set; }

        /// <summary>
        /// Gets the Chilkat filter string.
        /// </summary>
        /// <returns></returns>
        public string GetFilter()
        {
            // From "x" and Subject "y" give: From like "x" AND Subject like "y". With neither set,
            // the result is empty. UIDLFilter and AttachmentFilter are not part of this string.
            string filter = string.Empty;
            if (!string.IsNullOrEmpty(FromFilter))
            {
                filter = string.Format(FROM_TEMPLATE, FromFilter);
            }
            if (!string.IsNullOrEmpty(SubjectFilter))
            {
                if (!string.IsNullOrEmpty(FromFilter))
                {
                    filter = filter + OPERATOR + string.Format(SUBJECT_TEMPLATE, SubjectFilter);
                }
                else
                {
                    filter = string.Format(SUBJECT_TEMPLATE, SubjectFilter);
                }
            }
            return filter;
        }
    }
}
