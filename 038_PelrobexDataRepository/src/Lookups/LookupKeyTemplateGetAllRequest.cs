/*
 * Request for all lookup key templates; it carries no filters.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyTemplateGetAllRequest : IRequest<IEnumerable<LookupKeyTemplateDto>> { }
}
