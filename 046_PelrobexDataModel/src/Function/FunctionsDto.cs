using System;
using System.Runtime.Serialization;


namespace Pelrobex.Data.Model.Function
{
    /// <summary>
    /// 
    /// This class represents a function file on disk.
    /// 
    /// Functions are simple lists of scripts that are executable as a named entity.
    /// 
    /// The callbacks on a transform consume the named function definition and
    /// execute the script thus generating an object as output
    /// 
    /// </summary>
    [DataContract]
    [Serializable]
    public class FunctionsDto
    {
        /// <summary>
        /// A named function; Body holds the scripts run under that name.
        /// </summary>
        [DataMember]
        public int Id { get; set; }        
        [DataMember]
        public string Name { get; set; }        
        [DataMember]
        public string Body { get; set; }
    }
}
