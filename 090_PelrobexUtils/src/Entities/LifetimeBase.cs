/*
 * A base domain object that records creation, update and soft-deletion times in UTC. An object
 * counts as deleted once DateDeleted holds a value, and nothing here clears it.
 */
using System;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public abstract class LifetimeBase : OM.DomainObject, ILifetimeBase
    {
        public LifetimeBase()
        {
            // The chained assignment reads UtcNow once, so both stamps start equal.
            DateCreated = DateUpdated = DateTimeOffset.UtcNow;
            DateDeleted = null;
        }

        public virtual DateTimeOffset DateCreated { get; set; }
        public virtual DateTimeOffset DateUpdated { get; set; }
        public virtual DateTimeOffset? DateDeleted { get; set; }

        public virtual void MarkUpdated()
        {
            DateUpdated = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// Soft Deletion
        /// </summary>
        public virtual void MarkDeleted()
        {
            DateUpdated = DateTimeOffset.UtcNow;
            DateDeleted = DateTimeOffset.UtcNow;
        }

        public virtual bool IsDeleted()
        {
            return DateDeleted != null;
        }
    }
}
