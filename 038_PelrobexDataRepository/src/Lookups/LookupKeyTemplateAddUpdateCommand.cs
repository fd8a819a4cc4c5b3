/*
 * Request for LookupKeyTemplateAddUpdateHandler: the DTO's Id decides whether the template is
 * updated or inserted, and the stored result comes back as a DTO.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyTemplateAddUpdateCommand : IRequest<LookupKeyTemplateDto>, IPersistableRequest
    {
        public LookupKeyTemplateAddUpdateCommand(LookupKeyTemplateDto lookupKeyTemplateDto)
        {
            LookupKeyTemplateDto = lookupKeyTemplateDto;
        }

        public LookupKeyTemplateDto LookupKeyTemplateDto { get; }
    }
}
