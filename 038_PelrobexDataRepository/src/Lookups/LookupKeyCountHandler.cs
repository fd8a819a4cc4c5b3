/*
 * Counts the lookup keys that match a lookup id and its parameters. It reuses the criteria built
 * for key queries but replaces the projection with a 64-bit row count, so the database returns one
 * long instead of rows.
 */
using MediatR;
using NHibernate.Criterion;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Lookups
{

	public class LookupKeyCountHandler : IRequestHandler<LookupKeyCountRequest, long>
	{
		private readonly HibernateRepository _repository;

		public LookupKeyCountHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<long> Handle(LookupKeyCountRequest request, CancellationToken cancellationToken)
		{
			var lookupQueryCriteria = LookupKeyQueryCriteriaBuilder.Build(
				_repository, request.LookupId, request.Parameters);

			lookupQueryCriteria.SetProjection(Projections.RowCountInt64());
			return await lookupQueryCriteria.UniqueResultAsync<long>();
		}
	}
}
