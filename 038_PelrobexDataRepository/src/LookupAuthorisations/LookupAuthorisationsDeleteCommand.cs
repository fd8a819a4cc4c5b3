/*
 * MediatR command that names the Id of a lookup authorisation to delete; it implements
 * IPersistableRequest and reports success as a bool.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    [Serializable]
    public class LookupAuthorisationsDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupAuthorisationsDeleteCommand(int id)
        {
            Id = id;
        }
        public int Id { get; }
    }
}
