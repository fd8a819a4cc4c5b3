using System;
using System.Collections.Generic;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// Queries a lookup's entries, restricted by a composable filter expression across the lookup columns.
    /// </summary>
    [Serializable]
    public class LookupEntryQueryRequest : IRequest<IReadOnlyList<object[]>>
    {
        public LookupEntryQueryRequest(string lookupId, LookupEntryFilter? filter, int maxResults)
        {
            LookupId = lookupId;
            Filter = filter;
            MaxResults = maxResults;
        }

        public string LookupId { get; }

        public LookupEntryFilter? Filter { get; }

        /// <summary>
        ///     Maximum rows to return; 0 means no limit.
        /// </summary>
        public int MaxResults { get; }
    }
}
