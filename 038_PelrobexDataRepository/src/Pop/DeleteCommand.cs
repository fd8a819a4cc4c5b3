/*
 * Names, by string Id, the POP server row to delete; its handler answers true only when a row was
 * removed.
 */
using MediatR;
using System;

namespace Pelrobex.Data.Repository.Pop
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string popServerId)
        {
            PopServerId = popServerId;
        }
        public string PopServerId { get; }
    }
}
