using System;
using NHibernate;
using Pelrobex.Utils;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    ///     Encapsulates <see cref="DomainObject" /> and the
    ///     CRUD implementation contracted by <see cref="ICRUDRepository{TEntity}" />
    /// </summary>
    /// <typeparam name="TEntity">The specific type of Domainobject that is to be dealt with</typeparam>
    [Serializable]
    public abstract class CRUDDomainObject<TEntity> : DomainObject, ICRUDRepository<TEntity> where TEntity : DomainObject, new()
    {
        #region Constructors

        public CRUDDomainObject() : base(){ }

        public CRUDDomainObject (ISessionBuilder sessionFactory) { }

        #endregion

    
        /// <summary>
        ///     Makes sure the transaction is saved,commited and wrapped-up
        /// </summary>
        public virtual void Save()
        {
            // The session comes from the current builder. This object never closes it; its
            // lifetime belongs to the builder or host.
            var session = GetSession();

            try
            {
                // Each call runs its own transaction. Disposing it uncommitted rolls back, so a
                // failure leaves no partial write.
                using (var transaction = session.BeginTransaction())
                {
                    session.Save(this);
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                // Throws the translated exception. Untranslated errors are the original object
                // thrown again, with a stack trace starting here.
                throw NHibernateExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        ///     Makes sure the transaction is updated,commited and wrapped-up
        /// </summary>
        public virtual void Update()
        {
            var session = GetSession();

            try
            {
                using (var transaction = session.BeginTransaction())
                {
                    // Inserts or updates, depending on the identifier and version state.
                    session.SaveOrUpdate(this);
                    try
                    {
                        transaction.Commit();
                    }
                    catch (StaleObjectStateException staleEx)
                    {
                        // On a version conflict this instance is reloaded with database values
                        // before rethrowing, so the caller holds current data. The new exception
                        // does not carry the original as inner exception.
                        session.Refresh(this);
                        throw new StaleObjectStateException(staleEx.EntityName, staleEx.Identifier);
                    }
                }
            }
            catch(Exception ex)
            {
                throw NHibernateExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        ///     Makes sure the transaction is deleted,commited and wrapped-up
        /// </summary>
        public virtual void Delete()
        {
            var session = GetSession();

            try
            {
                using (var transaction = session.BeginTransaction())
                {
                    session.Delete(this);
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                throw NHibernateExceptionTranslator.TranslateException(ex);
            }
        }

        /// <summary>
        ///     Refresh the state of the current instance of an objcet with its record in the database
        /// </summary>
        public virtual void Refresh() { GetSession().Refresh(this); }

        /// <summary>
        ///     Forcefully evit an object from the session
        /// </summary>
        public virtual void Evict() { GetSession().Evict(this); }

        /// <summary>
        ///     Get the current nHibernate session (for CRUD ops)
        /// </summary>
        protected ISession GetSession()
        {
            // Fails with DataException before any session work when no builder has been set up.
            if (SessionBuilderFactory.CurrentBuilder == null)
                throw new DataException(UtilsRsrc.NHIBERNATE_SESSION_FACTORY_NOT_INITIATED);

            return SessionBuilderFactory.CurrentBuilder.CurrentSession;
        }
    }


}
