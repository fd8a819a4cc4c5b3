/*
 * The data contract returned by the path validator: whether parsing succeeded, and the error
 * message when it did not.
 */
using System.Runtime.Serialization;

namespace Pelrobex.IManWebUI.PathValidatorCtl
{
    [DataContract]
    public class ValidationResult
    {
        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public string Exception { get; set; }
    }
}
