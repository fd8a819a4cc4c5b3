/*
 * Carries one lookup DTO to its handler. The handler updates the stored lookup with the same Id,
 * or inserts a new one when no lookup matches.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupMultiKeyAddUpdateCommand : IRequest<LookupMultiKeyDto>, IPersistableRequest
    {
        public LookupMultiKeyAddUpdateCommand(LookupMultiKeyDto lookupMultiKeyDto)
        {
            LookupMultiKeyDto = lookupMultiKeyDto;
        }

        public LookupMultiKeyDto LookupMultiKeyDto { get; }
    }
}
