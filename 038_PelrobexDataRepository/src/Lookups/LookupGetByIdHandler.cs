/*
 * Handles LookupGetByIdRequest by retrieving one Lookup by its string id and mapping it with
 * LookupMapper.Build. The mapper is called only when a record was found.
 */
using MediatR;

#pragma warning disable 1591

namespace Pelrobex.Data.Repository.Lookups
{
	using System.Threading;
	using System.Threading.Tasks;
	using System;

	public class LookupGetByIdHandler : IRequestHandler<LookupGetByIdRequest, Model.Lookups.LookupDto>
	{
		private readonly HibernateRepository _repository;

		public LookupGetByIdHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<Model.Lookups.LookupDto> Handle(LookupGetByIdRequest request, CancellationToken cancellationToken)
		{
			// A missing id gives null.
			var lookup = await _repository.Retrieve<Lookup>(request.Id);
			return lookup == null ? null : LookupMapper.Build(lookup);
		}
	}
}
