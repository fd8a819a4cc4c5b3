/*
 * Creates and caches one ILookup per lookup id, building an ExternalLookup for non-internal DTOs
 * and an IManLookup for internal ones. A request by id checks the cache first; on a miss the DTO
 * is fetched by sending a LookupGetByIdRequest through MediatR and waiting for the result before
 * the DTO overload builds the lookup. Dispose disposes every cached lookup and empties the cache.
 */
using Pelrobex.Utils.Data;
using Pelrobex.Utils.IocContainer;
using System;
using System.Collections.Concurrent;
using System.Linq;
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System.Threading.Tasks;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Data.Repository.Lookups;

namespace Pelrobex.Functions.Lookup
{
   public class LookupFactory : ILookupFactory
   {
      #region Private Members

      private bool _hasDisposed;

      private readonly IMediator _mediator;
      /// <summary>
      /// Keyed by LookupDto.Id; entries live until Dispose, so each lookup's result cache and
      /// connections are shared by every caller that asks for that id.
      /// </summary>
      private readonly ConcurrentDictionary<string, ILookup> _lookupInstanceCache = new ConcurrentDictionary<string, ILookup>();

      private IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;

      #endregion

      public LookupFactory(IMediator mediator, IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
      {
         _mediator = mediator;
         _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
      }

      public ILookup GetLookupReader(string lookupId)
      {

         if (_lookupInstanceCache.TryGetValue(lookupId, out var existing))
         {
            return existing;
         }

         // The async mediator call is turned into a synchronous result so this method can keep a
         // plain return type.
         var dto = AsyncHelpers.RunSync(async () => { return await GetLookupEntity(lookupId); });

         return GetLookupReader(dto);

      }

      public ILookup GetLookupReader(LookupDto lookupDto)
      {
         if (_lookupInstanceCache.TryGetValue(lookupDto.Id, out var existing))
         {
            return existing;
         }

         // Building an ExternalLookup may open a database connection, so a cache miss can fail
         // with LookupException.
         ILookup lookup = !lookupDto.IsInternal ? new ExternalLookup(lookupDto, _managedDatabaseConnectionFactory) : (ILookup)new IManLookup(lookupDto);

         // GetOrAdd returns whichever instance was stored first for the id, so concurrent callers
         // all receive the same lookup.
         return _lookupInstanceCache.GetOrAdd(lookupDto.Id, lookup);
      }

      private async Task<LookupDto> GetLookupEntity(string lookupId) 
      {
         return await _mediator.Send(new LookupGetByIdRequest(lookupId));
      }

      #region Destructors

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Dispose collections and handles
      /// </summary>
      /// <param name="disposing"></param>
      protected virtual void Dispose(bool disposing)
      {
         // Lookups are disposed only through Dispose(); the finalizer path does nothing, and a
         // second call is a no-op.
         if (!_hasDisposed)
         {
            if (disposing)
            {
               // Copies the values to a list before disposing each lookup, then clears the
               // dictionary.
               _lookupInstanceCache.Values.ToList().ForEach(lookup =>
               {
                  lookup.Dispose();
               });
               _lookupInstanceCache.Clear();
               _hasDisposed = true;
            }
         }
      }

      ~LookupFactory()
      {
         Dispose(false);
      }
      #endregion
   }
}
