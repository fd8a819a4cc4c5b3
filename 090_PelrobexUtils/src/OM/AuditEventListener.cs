/*
 * Hooks NHibernate's pre-insert, pre-update, pre-delete and post-delete events. Each pre-event
 * handler returns false, so the operation goes ahead. After a delete, entities that implement
 * IDeletableEntity have ResetId called on them.
 */
using System;
using Pelrobex.Utils.Entities;
using NHibernate.Event;
using NHibernate.Persister.Entity;

namespace Pelrobex.Utils.OM
{
    [Serializable]
    class AuditEventListener : NHibernate.Event.IPreUpdateEventListener, NHibernate.Event.IPreInsertEventListener, NHibernate.Event.IPreDeleteEventListener, NHibernate.Event.IPostDeleteEventListener
    {
        public bool OnPreDelete(PreDeleteEvent @event)
        {
            var entity = @event.Entity as IAuditable;
            // In NHibernate, returning true from a pre-event vetoes the operation, so false lets
            // the delete proceed.
            return false;
        }

        public bool OnPreInsert(PreInsertEvent @event)
        {
            var entity = @event.Entity as IAuditable;
            if (entity != null)
            {
                var time = DateTime.Now;
            }
            else
            {
                return false;
            }
            
            return false;
        }

        public bool OnPreUpdate(PreUpdateEvent @event)
        {
            var entity = @event.Entity as IAuditable;
            return false;
        }

        /// <summary>
        /// The state array lines up with persister.PropertyNames, so the name's index picks the
        /// slot. For example, with names [Name, Created], "Created" writes state[1]. A name that is
        /// not found leaves state unchanged.
        /// </summary>
        private void CreateAuditRecord(IEntityPersister persister, object[] state, string propertyName, object value)
        {
            var index = Array.IndexOf(persister.PropertyNames, propertyName);
            if (index == -1)
                return;
            state[index] = value;
        }

        public virtual void OnPostDelete(PostDeleteEvent @event)
        {
            var entity = @event.Entity as IDeletableEntity;
            if (entity != null)
            {
                // Runs only after the delete has been carried out.
                entity.ResetId();
            }
        }
    }
}
