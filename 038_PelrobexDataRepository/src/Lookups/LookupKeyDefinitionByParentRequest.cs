/*
 * Carries the lookup id, optional parent id and lookup value that the by-parent handler filters
 * on.
 */
using System;
using MediatR;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDefinitionByParentRequest : IRequest<LookupKeyDefinitionDto>
    {
        public VariantObject LookupValue { get; } = string.Empty;

        public LookupKeyDefinitionByParentRequest(string lookupId, int? parentId, VariantObject lookupValue = null)
        {
            LookupId = lookupId;
            ParentId = parentId;
            // A null argument becomes an empty-string VariantObject, so LookupValue is never null
            // when compared.
            LookupValue = lookupValue ?? string.Empty;
        }

        public string LookupId { get; }

        public int? ParentId { get; }
    }
}
