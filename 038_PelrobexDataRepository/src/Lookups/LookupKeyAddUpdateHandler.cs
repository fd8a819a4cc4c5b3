/*
 * Saves a lookup key as either an insert or an update. The handler first retrieves the stored
 * LookupKey by the DTO's Id. It then either builds a new entity and inserts it, or overlays the
 * DTO onto the loaded entity and updates it.
 */
namespace Pelrobex.Data.Repository.Lookups
{
	using System.Threading;
	using System.Threading.Tasks;
	using MediatR;
	using OM;
	using FluentValidation;

	public class LookupKeyAddUpdateHandler : IRequestHandler<LookupKeyAddUpdateCommand, Model.Lookups.LookupKeyDto>
	{
		private readonly HibernateRepository _repository;

		public LookupKeyAddUpdateHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<Model.Lookups.LookupKeyDto> Handle(LookupKeyAddUpdateCommand request, CancellationToken cancellationToken)
		{
			var lookupKeyDb = await _repository.Retrieve<LookupKey>(request.LookupKeyDto.Id, false);
			return
				lookupKeyDb == null
					? await CreateLookup(request.LookupKeyDto)
					: await UpdateLookupEntity(lookupKeyDb, request.LookupKeyDto);
		}

		private async Task<Model.Lookups.LookupKeyDto> UpdateLookupEntity(LookupKey lookupKeyDb, Model.Lookups.LookupKeyDto lookupKeyDto)
		{
			var lookupKey = await LookupKeyMapper.Build(lookupKeyDto, lookupKeyDb, _repository);

			await _repository.Update(lookupKey);

			// Both paths return a DTO rebuilt from the saved entity rather than the incoming DTO,
			// so callers see the stored values.
			return LookupKeyMapper.Build(lookupKey);
		}

		private async Task<Model.Lookups.LookupKeyDto> CreateLookup(Model.Lookups.LookupKeyDto lookupDto)
		{
			var lookup = await LookupKeyMapper.Build(lookupDto, _repository);

			await _repository.Insert(lookup);

			return LookupKeyMapper.Build(lookup);
		}
	}
}
