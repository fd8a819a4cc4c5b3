/*
 * Defines a parameterless MediatR request for every lookup, together with its handler. The handler
 * loads all Lookup records through the repository and maps each with LookupMapper.Build. No
 * filtering or paging is applied, and mapping is deferred until the sequence is enumerated.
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
    public class LookupGetAllRequest : IRequest<IEnumerable<LookupDto>>
	{
	}

	public class LookupGetAllHandler : IRequestHandler<LookupGetAllRequest, IEnumerable<LookupDto>>
	{
		private readonly HibernateRepository _repository;

		public LookupGetAllHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<IEnumerable<LookupDto>> Handle(LookupGetAllRequest request, CancellationToken cancellationToken)
		{
			return 
                (await _repository.RetrieveAll<Lookup>()).Select(LookupMapper.Build);
        }
    }
}
