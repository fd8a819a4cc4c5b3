/*
 * Lets a domain entity save, update, delete, refresh and evict itself through the NHibernate
 * session of SessionBuilderFactory.CurrentBuilder. Save, Update and Delete each open a transaction
 * on that session, run one operation on this object and commit. Any exception they hit is passed
 * through NHibernateExceptionTranslator, and the translated exception is thrown instead. Refresh
 * and Evict act on the session directly, with no transaction. CurrentBuilder must be set before
 * any of these calls, or GetSession throws RepositoryDataException.
 */
using System;
using NHibernate;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public abstract class CRUDDomainObject<TEntity> : DomainObject, ICRUDRepository<TEntity>
        where TEntity : DomainObject, new()
    {
        public CRUDDomainObject()
        {
        }
        public CRUDDomainObject(ISessionBuilder sessionFactory)
        {
        }
        public virtual void Save()
        {
            var session = GetSession();
            try
            {
                // If an exception leaves this block before Commit, disposing the uncommitted
                // NHibernate transaction rolls it back.
                using (var tx = session.BeginTransaction())
                {
                    session.Save(this);
                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                throw NHibernateExceptionTranslator.TranslateException(ex);
            }
        }
        public virtual void Update()
        {
            var session = GetSession();
            try
            {
                using (var tx = session.BeginTransaction())
                {
                    // SaveOrUpdate inserts this object if it is transient and updates it if it is
                    // already persistent.
                    session.SaveOrUpdate(this);
                    try
                    {
                        tx.Commit();
                    }
                    catch (StaleObjectStateException soex)
                    {
                        // On a concurrency conflict this object is first reloaded from the
                        // database so the caller holds current values. A new
                        // StaleObjectStateException with the same entity name and id is then
                        // thrown, and the outer catch translates it like any other failure.
                        session.Refresh(this);
                        throw new StaleObjectStateException(soex.EntityName, soex.Identifier);
                    }
                }
            }
            catch (Exception ex)
            {
                throw NHibernateExceptionTranslator.TranslateException(ex);
            }
        }
        public virtual void Delete()
        {
            var session = GetSession();
            try
            {
                using (var tx = session.BeginTransaction())
                {
                    session.Delete(this);
                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                throw NHibernateExceptionTranslator.TranslateException(ex);
            }
        }

        public virtual void Refresh()
        {
            var session = GetSession();
            session.Refresh(this);
        }
        public virtual void Evict()
        {
            var session = GetSession();
            session.Evict(this);
        }

        /// <summary>
        /// The session is always read from the global CurrentBuilder at call time, so every entity
        /// shares whichever session that builder currently exposes.
        /// </summary>
        protected ISession GetSession()
        {
            if (SessionBuilderFactory.CurrentBuilder == null)
            {
                throw new RepositoryDataException(RepositoryRsrc.NHIBERNATE_SESSION_FACTORY_NOT_INITIATED);
            }
            return SessionBuilderFactory.CurrentBuilder.CurrentSession;
        }

    }

}
