/*
 * Wraps a LookupKeyDefinitionDto, possibly with a chain of parents, for
 * LookupKeyDefinitionAddUpdateHandler to insert or update.
 */
namespace Pelrobex.Data.Repository.Lookups
{
	using MediatR;
	using System;

	[Serializable]
	public class LookupKeyDefinitionAddUpdateCommand : IRequest<Model.Lookups.LookupKeyDefinitionDto>, IPersistableRequest
	{
		public Model.Lookups.LookupKeyDefinitionDto LookupKeyDefinitionDto { get; }

		public LookupKeyDefinitionAddUpdateCommand(Model.Lookups.LookupKeyDefinitionDto lookupKeyDefinitionDto)
		{
			LookupKeyDefinitionDto = lookupKeyDefinitionDto;
		}
	}
}
