/*
 * Contract for a disposable data-access proxy that raises ConnectionChanged events and offers
 * session closing, exception handling, deletion by id, LINQ queries, and retrieval of one entity
 * by id or of all entities of a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.OM
{
    public interface IDurableDbProxy : IDisposable
    {
        event DbReconnectEventHandler ConnectionChanged;

        void CloseSession();
        void HandleException(Exception ex);
        void Delete<T>(object entityId);
        IQueryable<T> Query<T>();
        T Retrieve<T>(object entityId);
        T Retrieve<T>(object entityId, bool throwNoRetrieve);
        T Retrieve<T>(object entityId, bool throwNoRetrieve, string noRetrieveExceptionMsg);
        IList<T> RetrieveAll<T>();
    }
}
