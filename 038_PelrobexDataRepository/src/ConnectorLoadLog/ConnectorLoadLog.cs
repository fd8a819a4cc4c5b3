/*
 * Entity for one connector load log entry, identified by Id. Its constructor sets Assembly and
 * Error to empty strings, so a new entry holds no nulls in them.
 */
#nullable enable
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.ConnectorLoadLog
{
    public class ConnectorLoadLog : DomainObject
    {
        public ConnectorLoadLog()
        {
            Initialise();
        }

        /// <summary>
        /// Id stays 0 until the database assigns it through the identity column on insert.
        /// </summary>
        public virtual long Id { get; set; }
        public virtual string? Assembly { get; set; }
        public virtual string? Error { get; set; }
        public virtual DateTime Timestamp { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new PropertyInfo[] { GetType().GetProperty(nameof(Id))! };
        }

        private void Initialise()
        {
            Assembly = string.Empty;
            Error = string.Empty;
        }
    }
}
