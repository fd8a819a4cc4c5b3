/*
 * Asks for one multi-key lookup by Id.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupMultiKeyGetByIdRequest : IRequest<LookupMultiKeyDto>
    {
        /// <summary>
        /// ThrowNoMatch defaults to true, and the handler passes it straight to the repository's
        /// Retrieve call.
        /// </summary>
        public LookupMultiKeyGetByIdRequest(int id, bool throwNoMatch = true)
        {
            Id = id;
            ThrowNoMatch = throwNoMatch;
        }

        public int Id { get; }

        public bool ThrowNoMatch { get; }
    }
}
