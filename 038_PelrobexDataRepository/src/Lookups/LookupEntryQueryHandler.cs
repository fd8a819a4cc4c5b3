/*
 * Runs a LookupEntryQueryRequest by building criteria with LookupEntryQueryCriteriaBuilder and
 * listing the projected rows; each object[] holds the 24 column values in LookupEntryColumns.All
 * order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// Executes the filtered lookup entry query, returning one projected row per matching entry.
    /// </summary>
    public class LookupEntryQueryHandler : IRequestHandler<LookupEntryQueryRequest, IReadOnlyList<object[]>>
    {
        private readonly HibernateRepository _repository;

        public LookupEntryQueryHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public Task<IReadOnlyList<object[]>> Handle(LookupEntryQueryRequest request, CancellationToken cancellationToken)
        {
            var criteria = LookupEntryQueryCriteriaBuilder.Build(_repository, request.LookupId, request.Filter, request.MaxResults);

            // The query runs synchronously inside Handle and the finished list is returned as a
            // completed task, so the cancellation token is never checked.
            return Task.FromResult((IReadOnlyList<object[]>)new ReadOnlyCollection<object[]>(criteria.List<object[]>()));
        }
    }
}
