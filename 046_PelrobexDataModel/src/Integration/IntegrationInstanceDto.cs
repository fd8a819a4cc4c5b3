/*
 * Holds one integration record with its run counter, pause state and security entries. Every
 * property is a data member, so the data-contract serializer writes them all.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.Integration
{
    /// <summary>
    /// 
    /// This class represents an integration database record.
    /// 
    /// </summary>
    [DataContract]
    [Serializable]
    public class IntegrationInstanceDto
    {
        [DataMember]
        public string IntegrationId { get; set; }
        [DataMember]        
        public string Description { get; set; }
        [DataMember]
        public long NextInstance { get; set; }
        [DataMember]
        public string ConfigurationFile { get; set; }
        [DataMember]
        public bool IsPaused { get; set; }
        /// <summary>
        /// Non-nullable; an unset date holds DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LastRunDate { get; set; }
        [DataMember]
        public int MaxInstances { get; set; }
        /// <summary>
        /// IntegrationSecurityDto has no Equals override, so the set only drops the same instance
        /// added twice. Null until assigned.
        /// </summary>
        [DataMember]
        public HashSet<IntegrationSecurityDto> IntegrationSecurity { get; set; }
    }
}
