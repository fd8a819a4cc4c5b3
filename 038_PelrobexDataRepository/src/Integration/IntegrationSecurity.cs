/*
 * Persistent entity linking a user and role to an integration instance, with an application id.
 * Both constructors set ApplicationId and UserId to empty strings and RoleId to 0. The identity
 * signature uses the instance, role and user, the same three values that form the unique key in
 * IntegrationSecurityMap.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Integration
{
    [Serializable]
    public class IntegrationSecurity : CRUDDomainObject<IntegrationSecurity>
    {
        public IntegrationSecurity()
        {
            Initialise();
        }

        public IntegrationSecurity(ISessionBuilder sessionBuilder) : this()
        {
            Initialise();
        }

        public virtual int Id { get; set; }
        public virtual IntegrationInstance IntegrationInstance { get; set; }
        public virtual string ApplicationId { get; set; }
        public virtual int RoleId { get; set; }
        public virtual string UserId { get; set; }

        /// <summary>
        /// Id is left out, so two objects with the same instance, role and user share a signature
        /// even before an id is assigned.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[]
            {
                (GetType().GetProperty("IntegrationInstance")),
                (GetType().GetProperty("RoleId")),
                (GetType().GetProperty("UserId"))
            };
        }

        private void Initialise()
        {
            ApplicationId = string.Empty;
            RoleId = 0;
            UserId = string.Empty;
        }
    }
}
