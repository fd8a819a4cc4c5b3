/*
 * Serializable MediatR command naming one Lookup Id to delete; the reply tells whether a record
 * was removed.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using MediatR;

    [Serializable]
    public class LookupDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupDeleteCommand(string id)
            => this.Id = id;

        public string Id { get; }
    }
}
