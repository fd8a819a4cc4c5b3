/*
 * MediatR request carrying one POP server id, which is fixed at construction and answered with a
 * PopDto.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.Data.Repository.Pop
{
    [Serializable]
    public class GetByIdRequest : IRequest<PopDto>
    {
        public GetByIdRequest(string popServerId)
        {
            PopServerId = popServerId;
        }
        public string PopServerId { get; }
    }
}
