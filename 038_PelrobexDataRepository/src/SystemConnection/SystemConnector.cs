/*
 * Persistent entity for one connected external system: its credentials, connection string,
 * company, connector type, custom assembly and OAuth tokens. Both constructors run Initialise, so
 * every string property except Id starts empty rather than null. For signature comparison,
 * identity rests on Id alone.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.SystemConnection
{
    /// <summary>
    ///     Defines the system in terms of what the data engine needs to know for a hook into the transforms engine
    ///     NOTE: This does NOT handle any interventions that take place during translation and integration.
    /// </summary>
    [Serializable]
    public class SystemConnector : CRUDDomainObject<SystemConnector>
    {
        public SystemConnector()
                    : base()
        {
            Initialise();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so it gets the same empty-string defaults as
        /// that one.
        /// </summary>
        public SystemConnector(ISessionBuilder sessionBuilder)
            : this()
        {
        }

        public virtual string? Id { get; set; }
        public virtual string? Description { get; set; }
        public virtual string? UserId { get; set; }
        public virtual string? Password { get; set; }
        public virtual string? ConnectionString { get; set; }
        public virtual string? CompanyId { get; set; }
        public virtual eSystemTypeEnum ConnectorType { get; set; }
        public virtual string? CustomAssembly { get; set; }
        public virtual string? ConnectorVersion { get; set; }
        public virtual string? Options { get; set; }
        public virtual string? AuthToken { get; set; }
        public virtual string? RefreshToken { get; set; }
        public virtual string? AuthorisationId { get; set; }

        /// <summary>
        ///     Used by NHibernate.
        /// </summary>
        public virtual byte[]? Version { get; set; }

        /// <summary>
        /// Yields only Id as the signature property. The null-forgiving operator is sound for
        /// subclasses too, because GetProperty also finds inherited public properties.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            yield return GetType().GetProperty(nameof(Id))!;
        }

        /// <summary>
        /// The string columns are declared not nullable in SystemConnectorMap, so they start as
        /// empty strings. Id stays null and ConnectorType keeps the enum's default value until a
        /// caller or the mapper assigns them.
        /// </summary>
        private void Initialise()
        {
            Description = string.Empty;
            UserId = string.Empty;
            Password = string.Empty;
            ConnectionString = string.Empty;
            CompanyId = string.Empty;
            CustomAssembly = string.Empty;
            ConnectorVersion = string.Empty;
            Options = string.Empty;
            AuthToken = string.Empty;
            RefreshToken = string.Empty;
            AuthorisationId = string.Empty;
        }
    }
}
