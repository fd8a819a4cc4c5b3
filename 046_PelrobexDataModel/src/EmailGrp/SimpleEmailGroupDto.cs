/*
 * Data-contract form of an email group. It names its SMTP server by the SmtpServerId string,
 * whereas EmailGroupDto embeds a full SmtpDto as its Server property.
 */
namespace Pelrobex.Data.Model.EmailGrp
{
    using System;
    using System.Runtime.Serialization;
    
    [Serializable]
    [DataContract]
    public class SimpleEmailGroupDto
    {
        [DataMember]
        public String Id
        {
            get;
            set;
        }

        [DataMember]
        public String Description
        {
            get;
            set;
        }

        [DataMember]
        public String SmtpServerId
        {
            get;
            set;
        }

        [DataMember]
        public String FromAddress
        {
            get;
            set;
        }

        /// <summary>
        /// ToAddress, CCAddress and BCCAddress are single strings with no format check here. This
        /// class does not define how several addresses are separated within one string.
        /// </summary>
        [DataMember]
        public String ToAddress
        {
            get;
            set;
        }

        [DataMember]
        public String CCAddress
        {
            get;
            set;
        }

        [DataMember]
        public String BCCAddress
        {
            get;
            set;
        }
    }
}
