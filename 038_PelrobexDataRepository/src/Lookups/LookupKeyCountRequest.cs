/*
 * Carries the lookup id and key query parameters for LookupKeyCountHandler, whose result is the
 * matching row count as a long.
 */
namespace Pelrobex.Data.Repository.Lookups
{
	using MediatR;
	using System;
	using System.Collections.Generic;

	[Serializable]
    public class LookupKeyCountRequest : IRequest<long>
	{
		public string LookupId { get;}

		public List<LookupKeyQueryParameter> Parameters { get; }

		public LookupKeyCountRequest(string lookupId, List<LookupKeyQueryParameter> parameters, bool throwNoMatch = true)
		{
			LookupId = lookupId;
			Parameters = parameters;
		}
	}
}
