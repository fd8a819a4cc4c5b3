/*
 * Empty marker request. Sending it yields every multi-key lookup as Id and Description, without
 * values.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupMultiKeyGetAllOnlyHeadersRequest : IRequest<IEnumerable<LookupMultiKeyDto>>
    {
    }
}
