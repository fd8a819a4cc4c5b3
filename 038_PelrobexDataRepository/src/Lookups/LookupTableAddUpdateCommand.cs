/*
 * Carries a lookup table DTO to its handler. The handler updates the stored table with the same
 * LookupId, or inserts one when LookupId is empty or unmatched.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupTableAddUpdateCommand : IRequest<LookupTableDto>, IPersistableRequest
    {
        public LookupTableAddUpdateCommand(LookupTableDto lookupTableDto)
        {
            LookupTableDto = lookupTableDto;
        }

        public LookupTableDto LookupTableDto { get; }
    }
}
