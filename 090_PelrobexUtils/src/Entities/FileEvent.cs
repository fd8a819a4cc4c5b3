/*
 * A persisted definition of a watched file location, keyed by Id. It holds a path, a filter, the
 * owning instance, a watch type and optional logon credentials.
 */
#region Using Directives

using System.Collections.Generic;
using System.Reflection;

using Pelrobex.Resources;
using Pelrobex.Utils.OM;

#endregion

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Represents the persisted file event definitions
    /// </summary>
    public class FileEvent : CRUDDomainObject<FileEvent>
    {
        #region Constructors

        public FileEvent() { Initialise(); }
        /// <summary>
        /// Chains to the parameterless constructor, so both constructors run the same Initialise.
        /// </summary>
        public FileEvent(ISessionBuilder sessionBuilder) : this() { }

        #endregion

        #region Properties
        /// <summary>
        /// Id, the signature property, is left null by Initialise.
        /// </summary>
        public virtual string Id { get; set; }
        public virtual string Description { get; set; }
        public virtual string Path { get; set; }
        public virtual string Filter { get; set; }
        public virtual string InstanceId { get; set; }
        /// <summary>
        /// WatchType is not set in Initialise and so starts at 0.
        /// </summary>
        public virtual short WatchType { get; set; }
        public virtual string LogonUser { get; set; }
        public virtual string Password { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                    this.GetType().GetProperty("Id"),
                };
        }

        private void Initialise()
        {
            Description = string.Empty;
            Path = string.Empty;
            Filter = string.Empty;
            InstanceId = string.Empty;
            LogonUser = string.Empty;
            Password = string.Empty;
        }
    }
}
