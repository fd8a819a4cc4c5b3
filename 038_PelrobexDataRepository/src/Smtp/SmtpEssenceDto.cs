namespace Pelrobex.Data.Repository.Smtp
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Resources;
    
    /// <summary>
    ///     Data Transfer Object - A collection of details connecting to an SMTP Server
    /// </summary>
    public class SmtpEssenceDto
    {
        /// <summary>
        ///     Gets or sets the EmailId.
        /// </summary>
        [DataMember]
        public String EmailId
        {
            // Without a class-level DataContract or Serializable attribute these DataMember marks
            // are not used by data-contract serialization.
            get;
            set;
        }
        
        /// <summary>
        ///     Gets or sets the Description.
        /// </summary>
        [DataMember]
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the server .
        /// </summary>
        /// <value>The type of the email server .</value>
        [DataMember]
        public SmtpServerType Type
        {
            get;
            set;
        }
    }
}
