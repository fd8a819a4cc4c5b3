/*
 * Answers a MediatR query for lookup entries whose LookupId matches a given id, by loading every
 * LookupEntry and mapping the matches to LookupEntryDto.
 */
using MediatR;

#pragma warning disable 1591

namespace Pelrobex.Data.Repository.Lookups
{
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Linq;
	using System;
	using Model.Lookups;

	[Serializable]
    public class LookupEntryGetCommand : IRequest<IEnumerable<LookupEntryDto>>
	{
		public string LookupId { get; }

		public LookupEntryGetCommand(string lookupId)
		{
			LookupId = lookupId;
		}
    }

	public class LookupEntryGetHandler : IRequestHandler<LookupEntryGetCommand, IEnumerable<LookupEntryDto>>
	{
		private readonly HibernateRepository _repository;

		public LookupEntryGetHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<IEnumerable<LookupEntryDto>> Handle(LookupEntryGetCommand request, CancellationToken cancellationToken)
		{
			// Both ids are trimmed before comparing, so "AB " matches a stored " AB", and a null
			// request matches only null ids. Select uses the entity-to-DTO Build overload and runs
			// lazily when the result is enumerated.
			return 
				(await _repository.RetrieveAll<LookupEntry>()).Where(x => x.LookupId?.Trim() == request.LookupId?.Trim()).Select(LookupEntryMapper.Build)
                ;
        }
    }
}
