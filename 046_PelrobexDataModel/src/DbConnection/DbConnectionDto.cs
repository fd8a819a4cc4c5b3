using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.DbConnection
{
    /// <summary>
    /// A managed database connection; ConnectionString is the plain (decrypted) text.
    /// </summary>
    [DataContract]
    [Serializable]
    public class DbConnectionDto
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string ConnectionString { get; set; }
    }
}
