/*
 * Names by Id the multi-key lookup to delete. The handler replies false when no lookup has that
 * Id.
 */
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupMultiKeyDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupMultiKeyDeleteCommand(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
