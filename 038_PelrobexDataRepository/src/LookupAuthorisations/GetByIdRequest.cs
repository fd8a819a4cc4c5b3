/*
 * Immutable MediatR request that carries the integer Id of one lookup authorisation and is
 * answered with a LookupAuthorisationsDto.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.LookupAuthorisations;

namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    [Serializable]
    public class GetByIdRequest : IRequest<LookupAuthorisationsDto>
    {
        public GetByIdRequest(int id)
        {
            Id = id;
        }
        public int Id { get; }
    }
}
