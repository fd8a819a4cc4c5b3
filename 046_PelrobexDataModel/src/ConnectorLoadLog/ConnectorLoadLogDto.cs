using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.ConnectorLoadLog
{
    /// <summary>
    /// One failed connector load: the assembly and the error, stamped when it happened.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ConnectorLoadLogDto
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string Assembly { get; set; }
        [DataMember]
        public string Error { get; set; }
        [DataMember]
        public DateTime Timestamp { get; set; }
    }
}
