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
			// The result of the retrieval is passed straight to the mapper, so how a missing id
			// comes out depends on what the mapper does with it.
			return LookupMapper.Build(await _repository.Retrieve<Lookup>(request.Id));
		}
	}
}
