/*
 * A system-wide options record, keyed by Id, that holds a database version string and a key pair
 * as strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class SysOpts : CRUDDomainObject<SysOpts>
    {
        /// <summary>
        /// Initialise assigns this constant to Id, so every new instance carries key 1 and all
        /// instances point at the same record.
        /// </summary>
        private const int SYS_OPTS_DUMMY_KEY = 1;

        public SysOpts() { Initialise(); }

        public SysOpts(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #region Properties
        public virtual int Id { get; set; }
        public virtual string DbVersion { get; set; }
        public virtual string PrivateKey { get; set; }
        public virtual string PublicKey { get; set; }
        public virtual byte[] Version { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The name "Id" is resolved by reflection at runtime, so a rename must update this
            // string.
            return new[] {
                    this.GetType().GetProperty("Id")
                };
        }

        #region Initialisation

        private void Initialise()
        {
            this.Id = SYS_OPTS_DUMMY_KEY;
            DbVersion = string.Empty;
            // Both keys start empty rather than null.
            PrivateKey = string.Empty;
            PublicKey = string.Empty;
        }

        #endregion
    }
}
