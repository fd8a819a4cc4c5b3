using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Resources;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Static helpers that all run on the builder's current session. None of them opens or closes a
    /// session of its own.
    /// </summary>
    public class HibernateQuery
    {
        /// <summary>
        /// Looks the entity up by mapped entity name rather than by CLR type. Returns null when no
        /// row matches.
        /// </summary>
        public static object Retrieve(ISessionBuilder builder, string entityTypeName, object entityId)
        {
            return GetSession(builder).Get(entityTypeName, entityId);
        }

        /// <summary>
        /// Retrieves the specified object based on the specified id.
        /// </summary>
        /// <typeparam name="T">Type of object to be retrieved.</typeparam>
        /// <param name="builder">The object used to open a session</param>
        /// <param name="entityId">Id of object t be retrieved.</param>
        /// <returns>null if object was not found otherwise the found object based on the specified id.</returns>
        public static T Retrieve<T>(ISessionBuilder builder, object entityId)
        {
            return GetSession(builder).Get<T>(entityId);
        }

        public static T Retrieve<T>(ISessionBuilder builder, object entityId, bool throwNoRetrieve)
        {
            // The default message names the entity type and the id that was not found.
            return Retrieve<T>(builder, entityId, throwNoRetrieve, string.Format(UtilsRsrc.NO_MATCHING_EXCEPTION, typeof(T).Name, entityId));
        }

        public static T Retrieve<T>(ISessionBuilder builder, object entityId, bool throwNoRetrieve,
            string noRetrieveExceptionMsg)
        {
            var o = GetSession(builder).Get<T>(entityId);
            // A missing entity is returned as null unless throwNoRetrieve is set.
            if (o == null && throwNoRetrieve)
                throw new NoMatchingEntityException(noRetrieveExceptionMsg);
            return o;
        }

        /// <summary>
        /// Retrieves all objects of specified type. Not recommended for large tables.
        /// </summary>
        /// <typeparam name="T">Type of objects to be retrieved.</typeparam>
        /// <param name="builder">The object used to open a session</param>
        /// <returns>A list of all objects found in the db.</returns>
        public static IList<T> RetrieveAll<T>(ISessionBuilder builder)
        {
            return GetSession(builder)
                .CreateCriteria(typeof (T))
                .List<T>();
        }

        /// <summary>
        /// Returns list of objects queried
        /// </summary>
        /// <typeparam name="T">Type of objects to be queried.</typeparam>
        /// <param name="builder">The object used to open a session</param>
        public static IQueryable<T> Query<T>(ISessionBuilder builder)
        {
            // The query is deferred and runs when enumerated, so the session must still be open at
            // that point.
            return GetSession(builder)
                .Query<T>();
        }

        public static IQueryOver<T, T> QueryOver<T>(ISessionBuilder builder) where T:class
        {
            return GetSession(builder)
                .QueryOver<T>();
        }

        /// <summary>
        /// Every helper goes through here, so session lifetime is whatever the builder's
        /// CurrentSession decides.
        /// </summary>
        private static ISession GetSession(ISessionBuilder builder)
        {
            return builder.CurrentSession;
        }
    }
}
