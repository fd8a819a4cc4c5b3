/*
 * Persisted entity holding one user's options string, with Options starting as an empty string
 * rather than null.
 */
using Pelrobex.Data.Repository.OM;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Data.Repository.UserOptions
{
    [System.Serializable]
    public class UserOpts : DomainObject
    {
        public UserOpts()
        {
            Initialise();
        }

        public virtual string? UserId { get; set; }

        public virtual string? Options { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // Only UserId is given to the DomainObject base as a type-specific signature property.
            return new[] { GetType().GetProperty("UserId") };
        }

        private void Initialise()
        {
            Options = string.Empty;
        }
    }
}
