using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.FileEvents
{
    /// <summary>
    /// A file watch: the folder and filter watched on a file system, the changes that count, and the
    /// job instance started for them. Password is the plain (decrypted) text.
    /// </summary>
    [DataContract]
    [Serializable]
    public class FileEventsDto
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public string Filter { get; set; }
        [DataMember]
        public string InstanceId { get; set; }
        [DataMember]
        public WatcherChangeType WatchType { get; set; }
        [DataMember]
        public string LogonUser { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string FileSystemId { get; set; }
    }
}
