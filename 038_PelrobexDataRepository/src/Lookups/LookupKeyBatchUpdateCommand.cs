using MediatR;
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// Defines a command to carry out update on a lookup key in the form
    /// of an add, update and/or delete
    /// </summary>
    [Serializable]
    public class LookupKeyBatchUpdateCommand : IRequest<List<Model.Lookups.LookupKeyDto>>, IPersistableRequest
	{
		/// <summary>
		/// This holds the entries to apply in order, and the context values that pick which keys
		/// are returned afterwards.
		/// </summary>
		public Model.Lookups.LookupKeyBatchUpdateRequestDto LookupKeyBatchUpdateRequest { get; }

		public LookupKeyBatchUpdateCommand(Model.Lookups.LookupKeyBatchUpdateRequestDto lookupKeyBatchUpdateRequest)
		{
			LookupKeyBatchUpdateRequest = lookupKeyBatchUpdateRequest;
		}
	}
}
