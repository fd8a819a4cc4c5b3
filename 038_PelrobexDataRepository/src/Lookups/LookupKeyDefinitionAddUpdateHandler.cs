/*
 * Saves a lookup key definition together with its chain of parents. ProcessRecursive follows the
 * Parent links upward and saves the top ancestor first. On the way back down, it points each child
 * at its freshly saved parent. A definition is inserted when its Id is 0 and otherwise loaded and
 * updated, and the DTO returned is built from the saved entity.
 */
namespace Pelrobex.Data.Repository.Lookups
{
	using System.Threading;
	using System.Threading.Tasks;
	using MediatR;
	using OM;
	using FluentValidation;

	public class LookupKeyDefinitionAddUpdateHandler : IRequestHandler<LookupKeyDefinitionAddUpdateCommand, Model.Lookups.LookupKeyDefinitionDto>
	{
		private readonly HibernateRepository _repository;

		public LookupKeyDefinitionAddUpdateHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<Model.Lookups.LookupKeyDefinitionDto> Handle(LookupKeyDefinitionAddUpdateCommand request, CancellationToken cancellationToken)
		{
			return await ProcessRecursive(request.LookupKeyDefinitionDto);
		}

		/// <summary>
		/// Parents are processed before the child. The child's Parent is replaced with the saved
		/// parent so that it points at the parent's stored Id, whether the child is new or existing.
		/// </summary>
		private async Task<Model.Lookups.LookupKeyDefinitionDto> ProcessRecursive(Model.Lookups.LookupKeyDefinitionDto currentLookupKeyDefinition)
		{
			// Stays null for a root definition, which is then saved without a parent.
			Model.Lookups.LookupKeyDefinitionDto parent = null;

			if (currentLookupKeyDefinition.Parent != null)
			{
				// Example: child C (Id 0) under P (Id 5) under G (Id 0). G is inserted, then P is
				// updated to reference the saved G, then C is inserted referencing the saved P.
				parent = await ProcessRecursive(currentLookupKeyDefinition.Parent);
				currentLookupKeyDefinition.Parent = parent;
			}

			// An Id of 0 marks a definition that has not been stored yet.
			if (currentLookupKeyDefinition.Id == 0)
			{
				if (parent != null)
				{
					currentLookupKeyDefinition.Parent = parent;
				}

				return await CreateLookup(currentLookupKeyDefinition);
			}

			// Reached only for a nonzero Id. The stored entity is loaded so that the DTO's values
			// can be overlaid on it.
			LookupKeyDefinition currentLookupKeyDefinitionDb = null;

			if (currentLookupKeyDefinition.Id != 0)
			{
				currentLookupKeyDefinitionDb = await _repository.Retrieve<LookupKeyDefinition>(currentLookupKeyDefinition.Id, false);
			}

			return await UpdateLookupEntity(currentLookupKeyDefinitionDb, currentLookupKeyDefinition);
		}


		private async Task<Model.Lookups.LookupKeyDefinitionDto> UpdateLookupEntity(LookupKeyDefinition lookupKeyDefinitionDb, Model.Lookups.LookupKeyDefinitionDto lookupKeyDefinitionDto)
		{
			var lookupKeyDefinition = LookupKeyDefinitionMapper.Build(lookupKeyDefinitionDto, lookupKeyDefinitionDb);

			await _repository.Update(lookupKeyDefinition);

			return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
		}

		private async Task<Model.Lookups.LookupKeyDefinitionDto> CreateLookup(Model.Lookups.LookupKeyDefinitionDto lookupKeyDefinitionDto)
		{
			var lookupKeyDefinition = LookupKeyDefinitionMapper.Build(lookupKeyDefinitionDto);

			await _repository.Insert(lookupKeyDefinition);

			return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
		}
    }
}
