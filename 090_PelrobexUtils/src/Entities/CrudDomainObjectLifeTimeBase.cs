using System;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Base for entities with created, updated and deleted timestamps. Deletion is soft: it records
    /// DateDeleted and does not remove the row.
    /// </summary>
    [Serializable]
    public abstract class CrudDomainObjectLifeTimeBase<T> : CRUDDomainObject<T> where T : DomainObject, ILifetimeBase, new()
    {
        protected CrudDomainObjectLifeTimeBase()
        {
        }

        protected CrudDomainObjectLifeTimeBase(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
        }

        public virtual DateTimeOffset DateCreated { get; set; }

        public virtual DateTimeOffset DateUpdated { get; set; }

        public virtual DateTimeOffset? DateDeleted { get; set; }

        public virtual void MarkUpdated()
        {
            DateUpdated = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// Both stamps are set from separate UtcNow reads, so they may differ by a tick.
        /// </summary>
        public virtual void MarkDeleted()
        {
            DateUpdated = DateTimeOffset.UtcNow;
            DateDeleted = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// An entity counts as deleted whenever DateDeleted has any value.
        /// </summary>
        public virtual bool IsDeleted()
        {
            return DateDeleted.HasValue;
        }

        /// <summary>
        /// Save resets the created and updated stamps to now and clears any deletion. The base Save
        /// is then called to persist the entity.
        /// </summary>
        public override void Save()
        {
            DateCreated = DateUpdated = DateTimeOffset.UtcNow;
            DateDeleted = null;
            base.Save();
        }

        /// <summary>
        /// Update refreshes DateUpdated and then calls the base Update.
        /// </summary>
        public override void Update()
        {
            MarkUpdated();
            base.Update();
        }
    }
}
