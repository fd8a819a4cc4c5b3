/*
 * Request for one lookup key template by Id. ThrowNoMatch, true by default, is passed on to the
 * repository.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyTemplateGetByIdRequest : IRequest<LookupKeyTemplateDto>
    {
        public LookupKeyTemplateGetByIdRequest(int id, bool throwNoMatch = true)
        {
            Id = id;
            ThrowNoMatch = throwNoMatch;
        }

        public int Id { get; }
        public bool ThrowNoMatch { get; }
    }
}
