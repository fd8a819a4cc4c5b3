/*
 * Applies a batch of lookup key changes in list order, then returns the keys that match the
 * batch's context. Delete entries go to LookupKeyDeleteHandler by key Id, and every other entry
 * type goes to LookupKeyAddUpdateHandler. The handlers are created directly with the shared
 * repository instead of being sent through MediatR.
 */
using FluentValidation;
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Lookups
{
	using System.Linq;
	using System.Collections.Generic;

	public class LookupKeyBatchUpdateHandler : IRequestHandler<LookupKeyBatchUpdateCommand, List<Model.Lookups.LookupKeyDto>>
	{
		private readonly HibernateRepository _repository;

		public LookupKeyBatchUpdateHandler(HibernateRepository repository)
		{
			_repository = repository;
		}

		public async Task<List<Model.Lookups.LookupKeyDto>> Handle(LookupKeyBatchUpdateCommand request, CancellationToken cancellationToken)
		{
			// Each change is awaited before the next one starts, so an entry later in the list
			// sees the effect of earlier ones.
			foreach (var lookupKeyBatchUpdateEntryDto in request.LookupKeyBatchUpdateRequest.LookupKeyBatchEntries)
			{
				switch (lookupKeyBatchUpdateEntryDto.LookupKeyBatchUpdateEntryType)
				{
					case LookupKeyBatchUpdateEntryType.Delete:
						await new LookupKeyDeleteHandler(_repository).Handle(new LookupKeyDeleteCommand(lookupKeyBatchUpdateEntryDto.LookupKey.Id), cancellationToken);
						break;
					default:
                        await new LookupKeyAddUpdateHandler(_repository).Handle(new LookupKeyAddUpdateCommand(lookupKeyBatchUpdateEntryDto.LookupKey), cancellationToken);
						break;
				}
			}

			// Each context string becomes one string ValueCondition parameter. For example,
			// context ["A","B"] yields two parameters in that order.
			var masterLibraryLookupQueryCondition = request.LookupKeyBatchUpdateRequest.LookupKeyContext.Select(
				i =>
					new LookupKeyQueryParameter
					{
						LookupKeyType = LookupKeyType.ValueCondition,
						LookupKeyValueType = Resources.IntManFieldTypeEnum.eString,
						Value = i
					});

			var queryRequest = new LookupKeyQueryRequest(request.LookupKeyBatchUpdateRequest.LookupId,
				masterLibraryLookupQueryCondition.ToList());

			var queryHandler = new LookupKeyQueryHandler(_repository);
			return (await queryHandler.Handle(queryRequest, cancellationToken)).ToList();
		}
	}
}
