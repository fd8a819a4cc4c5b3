/*
 * Builds the filter expression that PopServer passes to Chilkat from the From and Subject
 * criteria.
 */
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public class EmailConnectorFilter
    {
        private const string FROM_TEMPLATE = @"From like ""{0}""";
        private const string SUBJECT_TEMPLATE = @"Subject like ""{0}""";
        private const string OPERATOR = " AND ";

        public string FromFilter { get; set; }
        public string SubjectFilter { get; set; }
        public string AttachmentFilter { get; set; }
        public List<string> UIDLFilter { get; set; }

        /// <summary>
        /// Joins the non-empty criteria with AND. For example, From "a" and Subject "b" give From
        /// like "a" AND Subject like "b". With neither set, the result is empty.
        /// </summary>
        public string GetFilter()
        {
            var filter = string.Empty;
            if (!string.IsNullOrEmpty(FromFilter))
                filter = string.Format(FROM_TEMPLATE, FromFilter);
            if (!string.IsNullOrEmpty(SubjectFilter))
            {
                if(!string.IsNullOrEmpty(FromFilter))
                    filter += OPERATOR + string.Format(SUBJECT_TEMPLATE, SubjectFilter);
                else
                    filter = string.Format(SUBJECT_TEMPLATE, SubjectFilter);
            }

            return filter;
        }


    }
}
