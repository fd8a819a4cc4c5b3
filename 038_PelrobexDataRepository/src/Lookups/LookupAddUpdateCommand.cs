/*
 * Serializable MediatR command carrying one LookupDto to insert or update, answered with the saved
 * LookupDto.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using MediatR;
    using Pelrobex.Data.Model.Lookups;

    [Serializable]
    public class LookupAddUpdateCommand : IRequest<LookupDto>, IPersistableRequest
    {
        public LookupAddUpdateCommand(LookupDto lookupDto)
            => this.LookupDto = lookupDto;

        public LookupDto LookupDto { get; }
    }
}
