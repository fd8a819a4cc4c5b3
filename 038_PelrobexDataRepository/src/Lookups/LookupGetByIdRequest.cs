/*
 * Carries the string id of the single lookup to fetch; LookupGetByIdHandler answers it with a
 * LookupDto.
 */
using MediatR;

#pragma warning disable 1591

namespace Pelrobex.Data.Repository.Lookups
{
	using System;

	[Serializable]
    public class LookupGetByIdRequest : IRequest<Model.Lookups.LookupDto>
    {
        public string Id { get; }

        public LookupGetByIdRequest(string id)
        {
            Id = id;
        }
    }
}
