/*
 * Asynchronous, disposable data-access contract over domain objects: insert, delete, query,
 * retrieve by id and retrieve all. It also covers closing the session, handling exceptions and
 * raising ConnectionChanged. The Retrieve overloads add a throwNoRetrieve flag and a custom
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.OM
{
    public interface IDurableDbProxy : IDisposable
    {
        event DbReconnectEventHandler ConnectionChanged;   
        void CloseSession();
        void HandleException(Exception ex);

        Task Delete(DomainObject entity);
        Task<DomainObject> Insert(DomainObject entity);
        IQueryable<T> Query<T>() where T : DomainObject;
        Task<T> Retrieve<T>(object entityId);
        Task<T> Retrieve<T>(object entityId, bool throwNoRetrieve);
        Task<T> Retrieve<T>(object entityId, bool throwNoRetrieve, string noRetrieveExceptionMsg);
        Task<IList<T>> RetrieveAll<T>();
    }
}
