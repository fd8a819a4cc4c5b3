/*
 * Wraps one LookupKeyDto for LookupKeyAddUpdateHandler. The handler inserts it when no key with
 * its Id exists and otherwise updates it.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository;

#pragma warning disable 1591

namespace Pelrobex.Data.Repository.Lookups
{
	using System;

	[Serializable]
    public class LookupKeyAddUpdateCommand : IRequest<Model.Lookups.LookupKeyDto>, IPersistableRequest
	{
		public LookupKeyDto LookupKeyDto { get; }

		public LookupKeyAddUpdateCommand(LookupKeyDto lookupKeyDto)
		{
				LookupKeyDto = lookupKeyDto;
		}
    }
}
