namespace Pelrobex.Data.Model.EmailGrp
{
    using System;
    using System.Runtime.Serialization;
    using Pelrobex.Data.Model.Smtp;
    
    /// <summary>
    /// Embeds the full SmtpDto, so serializing a group also writes the server's password and
    /// tokens.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EmailGroupDto
    {
        /// <summary>
        ///     Gets or sets the Id.
        /// </summary>
        [DataMember]
        public String Id
        {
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
        ///     Gets or sets the Email Server.
        /// </summary>
        [DataMember]
        public SmtpDto Server
        {
            // Null if the server was not loaded.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the FromAddress.
        /// </summary>
        [DataMember]
        public String FromAddress
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the ToAddress .
        /// </summary>
        [DataMember]
        public String ToAddress
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the CCAddress.
        /// </summary>
        [DataMember]
        public String CCAddress
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the BCCAddress.
        /// </summary>
        [DataMember]
        public String BCCAddress
        {
            // Address fields are free text.
            get;
            set;
        }
    }
}
