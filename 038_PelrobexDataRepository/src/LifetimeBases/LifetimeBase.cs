/*
 * Base class for domain objects that keep UTC creation, update and soft-deletion times. The
 * constructor sets DateCreated and DateUpdated from a single clock reading, so the two start out
 * equal. MarkUpdated and MarkDeleted restamp these times, and IsDeleted depends only on whether
 * DateDeleted holds a value.
 */
using System;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.LifetimeBases
{
    [Serializable]
    public abstract class LifetimeBase : DomainObject, ILifetimeBase
    {

        public LifetimeBase()
        {
            DateCreated = DateUpdated = DateTimeOffset.UtcNow;
            DateDeleted = default(DateTimeOffset?);
        }

        public virtual DateTimeOffset DateCreated
        {
            get; set;
        }

        public virtual DateTimeOffset DateUpdated
        {
            get; set;
        }
        public virtual DateTimeOffset? DateDeleted
        {
            get; set;
        }

        public virtual void MarkUpdated()
        {
            DateUpdated = DateTimeOffset.UtcNow;
        }

        public virtual void MarkDeleted()
        {
            // Deletion also counts as an update, so both times move forward.
            DateUpdated = DateTimeOffset.UtcNow;
            DateDeleted = DateTimeOffset.UtcNow;
        }

        public virtual bool IsDeleted()
        {
            return DateDeleted.HasValue;
        }
    }
}
