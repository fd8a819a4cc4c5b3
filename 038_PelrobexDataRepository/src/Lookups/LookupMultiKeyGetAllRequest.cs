/*
 * Empty marker request. Sending it yields every multi-key lookup as a DTO with its values.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    [Serializable]
    public class LookupMultiKeyGetAllRequest : IRequest<IEnumerable<LookupMultiKeyDto>>
    {
    }
}
