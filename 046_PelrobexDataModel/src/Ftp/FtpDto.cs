/*
 * Holds one FTP connection record as a plain property bag with no logic. Every property is a data
 * member, so the data-contract serializer writes all of them. A new instance starts with port 21,
 * active mode, both timeouts at 10 and empty strings.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Ftp
{
    /// <summary>
    /// 
    /// This class represents an ftp database record.
    /// 
    /// </summary>
    [DataContract]
    [Serializable]
    public class FtpDto
    {
        [DataMember]
        public string FTPId { get; set; } = string.Empty;
        [DataMember]  
        public string Description { get; set; } = string.Empty;
        [DataMember] 
        public string Address { get; set; } = string.Empty;
        /// <summary>
        /// The 21 applies only when constructing in code. Data-contract deserialization skips
        /// initializers, so a payload without Port yields 0.
        /// </summary>
        [DataMember] 
        public int Port { get; set; } = 21;
        [DataMember] 
        public string UserName { get; set; } = string.Empty;
        [DataMember] 
        public string Password { get; set; } = string.Empty;
        /// <summary>
        /// SSL, ImplicitSSL and SSH are independent flags; nothing here limits how many are set.
        /// </summary>
        [DataMember] 
        public bool SSL { get; set; }
        [DataMember] 
        public bool ImplicitSSL { get; set; }
        [DataMember] 
        public bool SSH { get; set; }
        [DataMember] 
        public string SSHPrivateKey { get; set; } = string.Empty;
        [DataMember] 
        public string SSHKeyPassword { get; set; } = string.Empty;
        [DataMember] 
        public FTPConnectionType ConnectionType { get; set; } = FTPConnectionType.Active;
        [DataMember] 
        public int ConnectTimeOut { get; set; } = 10;
        [DataMember] 
        public int IdleTimeOut { get; set; } = 10;        
    }
}
