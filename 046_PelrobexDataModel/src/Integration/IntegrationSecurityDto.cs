/*
 * One security entry of record id, application, role and user; each property is a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.Integration
{
    [Serializable]
    [DataContract]
    public class IntegrationSecurityDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string ApplicationId { get; set; }
        [DataMember]
        public int RoleId { get; set; }
        [DataMember]
        public string UserId { get; set; }
    }
}
