using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.LookupAuthorisations
{
    /// <summary>
    /// Attributes sit before the block comment but still apply to the class below.
    /// </summary>
    [Serializable]
    [DataContract]

    /***********************************************************************************************
    * LookupAuthorisations class. This class stores the authorisation record for a lookup html.
    * Column Name             Type            Description
    * Id                      int             The unique id of the record
    * JobId                   string          The Job Id
    ***********************************************************************************************/
    public class LookupAuthorisationsDto
    {
        /// <summary>
        /// Only members marked DataMember are written by a DataContractSerializer.
        /// </summary>
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string JobId { get; set; }
    }
}
