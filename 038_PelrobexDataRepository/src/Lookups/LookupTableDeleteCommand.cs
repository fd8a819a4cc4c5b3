/*
 * Names the lookup table to delete by its string LookupId. The handler replies false when no table
 * matches.
 */
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupTableDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupTableDeleteCommand(string lookupId)
        {
            LookupId = lookupId;
        }

        public string LookupId { get; }
    }
}
