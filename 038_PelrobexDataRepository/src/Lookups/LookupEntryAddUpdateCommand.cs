/*
 * Serializable MediatR command carrying one LookupEntryDto to insert or update, answered with the
 * saved entry as a LookupEntryDto.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using MediatR;
    using Pelrobex.Data.Model.Lookups;

    [Serializable]
    public class LookupEntryAddUpdateCommand : IRequest<LookupEntryDto>, IPersistableRequest
    {
        public LookupEntryAddUpdateCommand(LookupEntryDto lookupEntryDto)
            => this.LookupEntryDto = lookupEntryDto;

        public LookupEntryDto LookupEntryDto { get; }
    }
}
