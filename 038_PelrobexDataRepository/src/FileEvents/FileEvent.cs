/*
 * A persisted file watch entry: a path, a filter, a watch type, an instance id, logon credentials
 * and a file system id. Its signature is TenantId plus Id, matching the composite key declared in
 * FileEventMap. The constructors set every string to empty. That lets a fresh object meet the
 * map's non-null columns.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.FileEvents
{
    public class FileEvent : DomainObject
    {
        public FileEvent()
        {
            Initialise();
        }

        #pragma warning disable 108
        /// <summary>
        /// The session builder is ignored. This constructor only chains to the parameterless one.
        /// </summary>
        public FileEvent(ISessionBuilder sessionBuilder)
            : this()
        #pragma warning restore 108
        {
            
        }

        public virtual string Id { get; set; }
        public virtual string Description { get; set; }
        public virtual string Path { get; set; }
        public virtual string Filter { get; set; }
        public virtual string InstanceId { get; set; }
        public virtual short WatchType { get; set; }
        public virtual string LogonUser { get; set; }
        public virtual string Password { get; set; }
        public virtual string FileSystemId { get; set; }
        public virtual byte[] Version { get; set; }

        /// <summary>
        /// TenantId comes from the DomainObject base class. It is listed before Id.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new [] { GetType().GetProperty("TenantId"), GetType().GetProperty("Id") };
        }

        /// <summary>
        /// WatchType stays 0 and Version stays null. FileEventMap treats a null Version as an
        /// unsaved entity.
        /// </summary>
        private void Initialise()
        {
            Description = string.Empty;
            Path = string.Empty;
            Filter = string.Empty;
            InstanceId = string.Empty;
            LogonUser = string.Empty;
            Password = string.Empty;
            FileSystemId = string.Empty;
        }
    }
}
