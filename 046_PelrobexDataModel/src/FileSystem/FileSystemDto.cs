using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.FileSystem
{
    /// <summary>
    /// A configured file system; Config is the plain JSON of its settings and credentials.
    /// </summary>
    [DataContract]
    [Serializable]
    public class FileSystemDto
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public FileSystemType Type { get; set; }
        [DataMember]
        public string Config { get; set; }
    }
}
