/*
 * Persistable email distribution group. It points at a MailServer and keeps its sender and
 * recipient lists as single strings whose entries are separated by ';'. Splitting those strings
 * and falling back to the system default sender happen outside this class. Both constructors share
 * Initialise, which blanks the four address fields and leaves Id, Description and Server null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class EmailGroup : CRUDDomainObject<EmailGroup>
    {
        #region Constructors

        public EmailGroup()
        {
            Initialise();
        }

        public EmailGroup(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
            
        }

        #endregion

        #region Properties      
      
        [Description("Email Group Id")]
        public virtual string  Id{ get; set; }

        [Description("EmailGrou description.")]
        public virtual string Description { get; set; }

        /// <summary>
        /// Reference to another entity, null on a new group because Initialise does not set it.
        /// </summary>
        [Description("The Mail Server that the emails should leverage.")]
        public virtual MailServer Server { get; set; }

        [Description("From address; null, empty or white space indicates that 'FROM' address should be system default.")]
        public virtual string FromAddress { get; set; }

        [Description("One to many ';' separated list of address emails should be sent to; null, empty or white space Report is not sent.")]
        public virtual string ToAddress { get; set; }

        [Description("One to many ';' separated list of CC address emails should be sent to; null, empty or white space reports will not be cc'd.")]
        public virtual string CCAddress { get; set; }

        [Description("One to many ';' separated list of BCC address emails should be sent to; null, empty or white space reports will not be bcc'd.")]
        public virtual string BCCAddress { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Only Id is returned, so the server and the address lists play no part in this
            // type-specific property set.
            return new[]
            {
                GetType().GetProperty("Id")
            };
        }

        private void Initialise()
        {
            // Every address list starts as empty text rather than null. The property descriptions
            // treat null, empty and white space alike, so an empty ToAddress on a new group means
            // no report is sent.
            FromAddress = String.Empty;
            ToAddress = String.Empty;
            CCAddress = String.Empty;
            BCCAddress = String.Empty;
            
        }
    }
}
