/*
 * Reads the newest connector load log entries: it applies an optional Assembly filter, orders by
 * highest Id first, fetches at most NumberOfRecords rows and maps each row to a DTO.
 */
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.ConnectorLoadLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.ConnectorLoadLog
{
    internal class GetLastRecordsHandler : IRequestHandler<GetLastRecordsRequest, IEnumerable<ConnectorLoadLogDto>> {
        private readonly HibernateRepository _repository;

        public GetLastRecordsHandler(HibernateRepository repository) {
            _repository = repository;
        }
        public async Task<IEnumerable<ConnectorLoadLogDto>> Handle(GetLastRecordsRequest request, CancellationToken cancellationToken)
        {
            var qry = _repository.Query<ConnectorLoadLog>();
            if (!string.IsNullOrEmpty(request.Assembly)) {
                qry = qry.Where(i => i.Assembly == request.Assembly);
            }

            // Ordering and Take run in SQL. The mapping runs in memory after ToListAsync and is
            // deferred, so it repeats each time the result is enumerated. With Ids 1 to 120 and
            // NumberOfRecords 50, Ids 120 down to 71 come back.
            var records = (await qry
                .OrderByDescending(i => i.Id)
                .Take(request.NumberOfRecords)
                .ToListAsync(cancellationToken))
                .Select(ConnectorLoadLogMapper.Build);

            return records;
        }
    }
}
