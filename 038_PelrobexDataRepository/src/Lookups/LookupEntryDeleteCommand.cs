/*
 * Serializable MediatR command naming one lookup entry by LookupId and LookupKey for deletion; the
 * reply tells whether it was removed.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using MediatR;

    [Serializable]
    public class LookupEntryDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupEntryDeleteCommand(string lookupId, string lookupKey)
        {
            this.LookupId = lookupId;
            this.LookupKey = lookupKey;
        }

        public string LookupId { get; }

        public string LookupKey { get; }
    }
}
